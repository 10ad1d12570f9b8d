/*
 * Fires a single camera shake with the given magnitude, roughness and fade-out, and no fade-in,
 * each time Left Shift is pressed.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeOnKeyPress : MonoBehaviour
{
    public float Magnitude = 2.0f;
    public float Roughness = 10.0f;
    public float FadeOutTime = 5.0f;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0, FadeOutTime);
        }
    }
}
