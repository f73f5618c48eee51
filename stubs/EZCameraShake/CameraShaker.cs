// A small working replacement for the CameraShaker of the outside EZ Camera Shake package, whose
// other two files are in src/EZCameraShake/. Written from the game's callers: BattleMaster calls
// CameraShaker.Instance.ShakeOnce(magnitude, roughness, fadeInTime, fadeOutTime) on hits and deaths.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    /// <summary>
    /// Sits on the battle camera. Each ShakeOnce adds a shake that fades in, then out; Update puts
    /// the camera at its rest pose plus the sum of the running shakes.
    /// </summary>
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        public Vector3 DefaultPosInfluence = new Vector3(0.15f, 0.15f, 0.15f);
        public Vector3 DefaultRotInfluence = new Vector3(1, 1, 1);

        private Vector3 restPosition;
        private Vector3 restRotation;
        private readonly List<Shake> shakes = new List<Shake>();

        private void Awake()
        {
            Instance = this;
            restPosition = transform.localPosition;
            restRotation = transform.localRotation.eulerAngles;
        }

        private void Update()
        {
            Vector3 posAdd = Vector3.zero;
            Vector3 rotAdd = Vector3.zero;
            for (int i = shakes.Count - 1; i >= 0; i--)
            {
                Vector3 offset = shakes[i].Update(Time.deltaTime);
                if (shakes[i].State == CameraShakeState.Inactive)
                {
                    shakes.RemoveAt(i);
                    continue;
                }
                posAdd += CameraUtilities.MultiplyVectors(offset, DefaultPosInfluence);
                rotAdd += CameraUtilities.MultiplyVectors(offset, DefaultRotInfluence);
            }
            transform.localPosition = restPosition + posAdd;
            transform.localRotation = Quaternion.Euler(restRotation + rotAdd);
        }

        /// <summary>
        /// Starts one shake: magnitude scales the offset, roughness sets how fast it changes, and it
        /// fades in over fadeInTime and out over fadeOutTime.
        /// </summary>
        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            shakes.Add(new Shake(magnitude, roughness, fadeInTime, fadeOutTime));
        }

        private class Shake
        {
            private readonly float magnitude;
            private readonly float roughness;
            private readonly float fadeInTime;
            private readonly float fadeOutTime;
            private readonly float seed;
            private float tick;
            private float amount;

            public CameraShakeState State { get; private set; }

            public Shake(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
            {
                this.magnitude = magnitude;
                this.roughness = roughness;
                this.fadeInTime = fadeInTime;
                this.fadeOutTime = fadeOutTime;
                seed = Random.Range(0f, 100f);
                State = fadeInTime > 0 ? CameraShakeState.FadingIn : CameraShakeState.Sustained;
                amount = fadeInTime > 0 ? 0 : 1;
            }

            public Vector3 Update(float deltaTime)
            {
                if (State == CameraShakeState.FadingIn)
                {
                    amount += deltaTime / fadeInTime;
                    if (amount >= 1) { amount = 1; State = CameraShakeState.Sustained; }
                }
                else if (State == CameraShakeState.Sustained)
                {
                    // ShakeOnce holds no sustained part: full strength turns at once to the fade-out.
                    State = CameraShakeState.FadingOut;
                }
                if (State == CameraShakeState.FadingOut)
                {
                    amount = fadeOutTime > 0 ? amount - deltaTime / fadeOutTime : 0;
                    if (amount <= 0) { amount = 0; State = CameraShakeState.Inactive; }
                }
                tick += deltaTime * roughness;
                Vector3 noise = new Vector3(Wave(tick, seed), Wave(tick, seed + 31.7f), Wave(tick, seed + 63.1f));
                return noise * (magnitude * amount);
            }

            // A smooth value in -1..1 that changes at the pace of t.
            private static float Wave(float t, float phase)
            {
                return (float)(System.Math.Sin(t * 7.1 + phase) * 0.6 + System.Math.Sin(t * 12.3 + phase * 1.7) * 0.4);
            }
        }
    }
}
