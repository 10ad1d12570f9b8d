/*
 * Spins the object by RotationVector × Speed degrees each physics step. For example, (0,1,0) at
 * speed 4 gives 4° per step, or 200°/s at a 0.02 s step. Awake records the start angles before the
 * first OnEnable, so re-enabling can restore them.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public Vector3 RotationVector;
    Vector3 StartRotation;
    public bool BackToStart = true;
    public float Speed = 4f;
    void Awake()
    {
        StartRotation = transform.eulerAngles;
    }
    private void OnEnable()
    {
        if (BackToStart)
        {
            transform.eulerAngles = StartRotation;
        }
    }
    void FixedUpdate()
    {
        transform.eulerAngles = transform.eulerAngles + RotationVector * Speed;
    }
}
