/*
 * Keeps a continuous camera shake whose strength rises as Player nears this object. Strength is 1
 * − clamp01(distance / Distance): at 5 units of 10 it is 0.5, and at 10 or more it is 0.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeByDistance : MonoBehaviour
{
    public GameObject Player;

    public float Distance = 10;

    private CameraShakeInstance _shakeInstance;

    private void Start()
    {
        _shakeInstance = CameraShaker.Instance.StartShake(2.0f, 14.0f, 0.0f);
    }

    private void Update()
    {
        float distance = Vector3.Distance(Player.transform.position, transform.position);
        _shakeInstance.ScaleMagnitude = 1.0f - Mathf.Clamp01(distance / Distance);
    }
}
