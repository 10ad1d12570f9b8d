/*
 * Hides its own object whenever enabled on a device without taptic support.
 */
using UnityEngine;
using TapticPlugin;

public class TapticOff : MonoBehaviour
{
    void OnEnable()
    {
        gameObject.SetActive(TapticManager.IsSupport());
    }
}
