/*
 * Shakes this object's local position with Perlin-noise offsets scaled by alpha. Shake adds to
 * alpha, and alpha decays each frame. When alpha reaches zero, the position saved at the start of
 * shaking is restored.
 */
using UnityEngine;

namespace DoorNinja {
    public class ScreenShake : MonoBehaviour {
        public static ScreenShake instance;

        public float alpha;
        /// <summary>
        /// Hides Component.transform with a reference cached in Awake.
        /// </summary>
        new Transform transform;

        float force = 0.1f;
        float period = 10.0f;

        bool reset = false;
        Vector3 rest;

        void Awake() {
            instance = this;
            transform = GetComponent<Transform>();

            alpha = 0.0f;
        }

        public void Shake(float intensity) {
            alpha += intensity;
        }

        void LateUpdate() {
            // The clamp caps stacked Shake calls at 2 and keeps alpha from going negative.
            alpha = Mathf.Clamp(alpha, 0, 2);
            if (alpha > 0.0f) {
                // The rest position is captured only on the first shaking frame, so offsets never
                // build on each other.
                if (!reset)
                    rest = transform.localPosition;
                transform.localPosition = rest + new Vector3(
                    (Mathf.PerlinNoise(Time.time * period, 0) - 0.5f) * force,
                    (Mathf.PerlinNoise(0, Time.time * period) - 0.5f) * force,
                    (Mathf.PerlinNoise(Time.time * period, Time.time * period) - 0.5f) * force
                    ) * 2.0f * alpha;

                // An alpha of 1 fades out in 0.8 s. Each axis offset is roughly (noise − 0.5) ×
                // 0.1 × 2 × alpha, up to about ±0.2 at full alpha.
                alpha -= Time.deltaTime / 0.8f;
                reset = true;
            } else {
                if (reset) {
                    transform.localPosition = rest;
                    reset = false;
                }
            }
        }
    }
}
