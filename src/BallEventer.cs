/*
 * Parameterless hooks for animation or UI events: one plays the kick sound, the other cancels the
 * extra chance unless Interface still waits for it.
 */
using UnityEngine;

public class BallEventer : MonoBehaviour
{
    public void PlaySound()
    {
        AudioController.Instance.PlaySound(AudioController.TypeSound.ConstKick, 1);
    }

    public void End()
    {
        if(!Interface.Instance.WaitForAdditionalChance)
        {
            Debug.Log("End()");
            Interface.Instance.CancelAdditionalChance();
        }
    }
}
