// Stand-in for the EZ Camera Shake asset's shake: a smooth jitter scaled by magnitude, fade and ScaleMagnitude.
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public float Magnitude;
        public float Roughness;
        public float ScaleMagnitude = 1;
        public bool DeleteOnInactive;

        bool OneOff;
        float Fade;
        float FadeInTime;
        float FadeOutTime;
        int Fading;
        float Tick;

        internal CameraShakeInstance(float Magnitude, float Roughness, bool OneOff, float FadeOutTime)
        {
            this.Magnitude = Magnitude;
            this.Roughness = Roughness;
            this.OneOff = OneOff;
            this.FadeOutTime = FadeOutTime;
            Tick = System.Random.Shared.Next(1000);
        }

        internal bool IsOver
        {
            get
            {
                return Fade <= 0 && Fading != 1 && (OneOff || DeleteOnInactive);
            }
        }

        public void StartFadeIn(float FadeInTime)
        {
            this.FadeInTime = FadeInTime;
            Fading = 1;
        }

        public void StartFadeOut(float FadeOutTime)
        {
            this.FadeOutTime = FadeOutTime;
            Fading = -1;
        }

        public Vector3 UpdateShake()
        {
            if (Fading == 1)
            {
                Fade = FadeInTime > 0 ? Mathf.Min(1, Fade + Time.deltaTime / FadeInTime) : 1;
                if (Fade >= 1)
                {
                    Fading = OneOff ? -1 : 0;
                }
            }
            else if (Fading == -1)
            {
                Fade = FadeOutTime > 0 ? Mathf.Max(0, Fade - Time.deltaTime / FadeOutTime) : 0;
            }

            Tick += Time.deltaTime * Roughness;
            // This stub builds the jitter from sines and cosines of the tick, unlike the EZ Camera
            // Shake asset, which samples Perlin noise.
            Vector3 Noise = new Vector3(
                Mathf.Sin(Tick) * Mathf.Cos(Tick * 0.7f),
                Mathf.Sin(Tick * 1.3f + 2) * Mathf.Cos(Tick * 0.5f),
                Mathf.Cos(Tick * 1.1f + 4) * Mathf.Sin(Tick * 0.9f + 1));
            return Noise * (Magnitude * Fade * ScaleMagnitude);
        }
    }
}
