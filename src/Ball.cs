/*
 * Manages the single ball. Awake publishes it as Ball.Instance, and Start hands its Rigidbody to
 * Player and calls Player.RefreshBall. Floor hits play a kick sound at most once per half second.
 * A kick briefly shows the mesh under AnimPoint, facing the ball's velocity, and reports the
 * horizontal ball-to-foot offset to Game for money.
 */
using UnityEngine;
using System.Collections;

public class Ball : MonoBehaviour
{
    public Transform AnimPoint;
    public Transform MyMesh;
    [HideInInspector]
    public Animator MyAnim;

    Rigidbody MyRigid;
    bool IsAnimPlay;

    public static Ball Instance;
    /// <summary>
    /// Cleared on a floor hit and restored by SetKickSound 0.5 s later, so bounces inside that
    /// window stay silent.
    /// </summary>
    bool CanKickSound = true;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        MyAnim = GetComponent<Animator>();
        MyRigid = GetComponent<Rigidbody>();

        Player.Instance.Ball = MyRigid;
        Player.Instance.RefreshBall();
    }

    void OnCollisionEnter(Collision collision)
    {
        if(CanKickSound && collision.collider.CompareTag("Floor"))
        {
            CanKickSound = false;
            AudioController.Instance.PlaySound(AudioController.TypeSound.ConstKick, 1);
            Invoke("SetKickSound", 0.5f);
        }
    }

    void SetKickSound()
    {
        CanKickSound = true;
    }

    public void Stop()
    {
        MyRigid.velocity = Vector3.zero;
    }

    public void SetBallTexture(Texture MyTexture)
    {
        // sharedMaterial is the material asset itself, so every renderer that shares it shows the
        // new texture.
        MyMesh.GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_MainTex", MyTexture);
    }

    public void StartGame()
    {
        MyAnim.enabled = false;
    }

    public void PlayKickAnim(Vector3 InitialPosition, Transform Foot)
    { 
        // IsAnimPlay stays true until KickAnimation ends, so kicks during those 0.3 s are ignored.
        if(!IsAnimPlay)
        {
            transform.localScale = new Vector3(0.26f, 0.26f, 0.26f);
            IsAnimPlay = true;
            StartCoroutine(KickAnimation(InitialPosition, Foot));
        }
    }

    public void RotateMe(bool LeftSide)
    {
        MyRigid.AddTorque((LeftSide ? Vector3.back : Vector3.forward) * 1f);
    }

    IEnumerator KickAnimation(Vector3 InitialPosition, Transform Foot)
    {
        AnimPoint.transform.position = InitialPosition;
        AnimPoint.transform.rotation = Quaternion.LookRotation(MyRigid.velocity);
        AnimPoint.gameObject.SetActive(true);

        MyMesh.parent = AnimPoint;

        // Offset example: ball x 2.5 and foot x 2.0 give 0.5. A ball left of the foot gives a
        // negative value.
        Game.Instance.AddMoneyFromKick(transform.position.x - Foot.position.x, InitialPosition, Foot);

        yield return new WaitForSeconds(0.3f);

        MyMesh.parent = transform;
        AnimPoint.gameObject.SetActive(false);

        IsAnimPlay = false;
    }
}
