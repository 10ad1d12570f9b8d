// Stand-in for the EZ Camera Shake asset: each frame the camera is offset by the sum of its live shakes.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        public Vector3 DefaultPosInfluence = new Vector3(0.15f, 0.15f, 0.15f);
        public Vector3 DefaultRotInfluence = new Vector3(1, 1, 1);
        public Vector3 RestPositionOffset = new Vector3(0, 0, 0);
        public Vector3 RestRotationOffset = new Vector3(0, 0, 0);

        List<CameraShakeInstance> Shakes = new List<CameraShakeInstance>();

        void Awake()
        {
            Instance = this;
        }

        void Update()
        {
            Vector3 PositionShake = Vector3.zero;
            Vector3 RotationShake = Vector3.zero;
            foreach (CameraShakeInstance Shake in Shakes)
            {
                Vector3 Offset = Shake.UpdateShake();
                // Each offset is scaled by the shaker's default influences here, whereas in EZ
                // Camera Shake each shake instance carries its own position and rotation
                // influence, copied from these defaults when it starts.
                PositionShake += CameraUtilities.MultiplyVectors(Offset, DefaultPosInfluence);
                RotationShake += CameraUtilities.MultiplyVectors(Offset, DefaultRotInfluence);
            }
            Shakes.RemoveAll(Shake => Shake.IsOver);

            transform.localPosition = RestPositionOffset + PositionShake;
            transform.localRotation = Quaternion.Euler(RestRotationOffset + RotationShake);
        }

        public CameraShakeInstance StartShake(float Magnitude, float Roughness, float FadeInTime)
        {
            CameraShakeInstance Shake = new CameraShakeInstance(Magnitude, Roughness, false, 0);
            Shake.StartFadeIn(FadeInTime);
            Shakes.Add(Shake);
            return Shake;
        }

        public CameraShakeInstance ShakeOnce(float Magnitude, float Roughness, float FadeInTime, float FadeOutTime)
        {
            CameraShakeInstance Shake = new CameraShakeInstance(Magnitude, Roughness, true, FadeOutTime);
            Shake.StartFadeIn(FadeInTime);
            Shakes.Add(Shake);
            return Shake;
        }
    }
}
