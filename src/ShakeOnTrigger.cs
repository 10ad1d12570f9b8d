/*
 * Creates a shake that fades out instantly and is kept alive (DeleteOnInactive false) so it can be
 * reused. A Player-tagged collider entering fades it in over 1 s, and leaving fades it out over 3
 * s.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeOnTrigger : MonoBehaviour
{
    private CameraShakeInstance _shakeInstance;

    private void Start()
    {
        _shakeInstance = CameraShaker.Instance.StartShake(2, 15.0f, 2.0f);
        _shakeInstance.StartFadeOut(0.0f);
        _shakeInstance.DeleteOnInactive = false;
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            _shakeInstance.StartFadeIn(1.0f);
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            _shakeInstance.StartFadeOut(3.0f);
        }
    }
}
