using UnityEngine;

public class PlayerSet : MonoBehaviour
{
    public static PlayerSet Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        RecreateBall();
    }

    public void RecreateBall()
    {
        // The ball is a child of the set, so destroying the player removes it too.
        Instantiate(Game.Instance.GetRandomBall(), transform);
    }
}
