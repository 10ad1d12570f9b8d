/*
 * Demo ball that reacts to collisions. It plays its clip with the impact speed as the volume scale
 * and sends a taptic impact graded by that speed. OnEnable records the position that Retey
 * restores.
 */
using UnityEngine;

namespace TapticPlugin
{
    [RequireComponent(typeof(Rigidbody), typeof(AudioSource))]
    public class SampleBall : MonoBehaviour
    {
        public AudioClip se;

        private Vector3 startPosition;
        private AudioSource audioSource;

        void OnEnable()
        {
            this.startPosition = this.transform.position;
            this.audioSource = GetComponent<AudioSource>();
        }

        void OnCollisionEnter(Collision collision)
        {
            // 衝突の強さでハプティクスフィードバックを使い分けます
            var impactMagnitude = collision.relativeVelocity.magnitude;
            this.audioSource.PlayOneShot(this.se, impactMagnitude);

            Debug.LogFormat("hit :{0}", impactMagnitude);
            ImpactFeedback feedback;
            // Relative speed picks the strength: below 2 gives Light, 2 up to under 5 gives
            // Midium, and 5 or more gives Heavy; for example, 3.5 gives Midium.
            if (impactMagnitude < 2f)
            {
                feedback = ImpactFeedback.Light;
            }
            else if (impactMagnitude < 5f)
            {
                feedback = ImpactFeedback.Midium;
            }
            else
            {
                feedback = ImpactFeedback.Heavy;
            }

            TapticManager.Impact(feedback);
        }

        public void Retey()
        {
            this.transform.position = this.startPosition;
        }
    }
}
