/*
 * Handles the player's kicks and fall: Kick sends the held ball straight up at Game's BallSpeed,
 * adds a point, plays the kick sound and hands the ball's position and the foot on its side to
 * Ball.PlayKickAnim. The Ball field is set from outside, and Start needs the Shop and Game
 * instances to dress the body in the current skin.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public Transform KickPoint;
    public Transform BallPoint;
    public SkinnedMeshRenderer Body;
    public GameObject PlainKickEffect, PreciseKickEffect;
    [HideInInspector]
    public Rigidbody Ball;

    Animator MyAnim;

    public static Player Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        MyAnim = GetComponent<Animator>();
        Body.material = Shop.Instance.PlayerSkins[Game.Instance.CurrentPlayerSkin].SkinMaterial;
    }

    public void RefreshBall()
    {
        Ball.transform.position = BallPoint.position;
        Ball.velocity = Vector3.zero;
    }

    public void Kick()
    {
        if (Game.Instance.IsGameOver)
            return;

        // A ball at or right of the player's x uses the right foot, one left of it the left foot.
        Transform Foot = Ball.transform.position.x >= transform.position.x ? Game.Instance.RightFootPoint : Game.Instance.LeftFootPoint;

        // The ball's animator runs until the first kick of each ball, which starts play.
        if (global::Ball.Instance.MyAnim.enabled)
        {
            Game.Instance.IsGameStarted = true;
            global::Ball.Instance.StartGame();
        }

        Ball.velocity = Vector3.up * Game.Instance.BallSpeed;
        Game.Instance.Scores = Game.Instance.Scores + 1;

        AudioController.Instance.PlaySound(AudioController.TypeSound.Kick);
        global::Ball.Instance.PlayKickAnim(Ball.transform.position, Foot);
    }

    public void KickEffect(int EffectType, Vector3 EffectPosition, Transform Foot)
    {
        GameObject Effect = Instantiate(EffectType == 3 ? PreciseKickEffect : PlainKickEffect, EffectPosition, Quaternion.identity);
        Destroy(Effect, 1);
    }

    public void Kill()
    {
        MyAnim.Play("Fall");
        AudioController.Instance.PlaySound(AudioController.TypeSound.PlayerHit);
    }
}
