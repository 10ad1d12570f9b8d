/*
 * Makes this object a lethal ball: touching a Player-tagged collider kills the player and records
 * this object as Game.DestroyerBall.
 */
using UnityEngine;

public class DeadBall : MonoBehaviour
{
    public static DeadBall Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnCollisionEnter(Collision MyCollision)
    {
        if(MyCollision.collider.CompareTag("Player"))
        {
            Player.Instance.Kill();
            Game.Instance.DestroyerBall = gameObject;
        }
    }
}
