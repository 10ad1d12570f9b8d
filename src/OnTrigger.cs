/*
 * Invokes the Do event when a contact with an object tagged Tag occurs. TriggerDetect picks the
 * path: trigger entry needs only the tag, while a physical collision also needs the game started
 * and the ball's animator disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnTrigger : MonoBehaviour
{
    public bool TriggerDetect;
    public string Tag;
    public UnityEvent Do;
    private void OnCollisionEnter(Collision collision)
    {
        if (!TriggerDetect && Game.Instance.IsGameStarted && collision.collider.CompareTag(Tag) && !Ball.Instance.MyAnim.enabled)
        {
            Do.Invoke();
        }
    }
    private void OnTriggerEnter(Collider collision)
    {
        if (TriggerDetect && collision.CompareTag(Tag))
        {
            Do.Invoke();
        }
    }
}
