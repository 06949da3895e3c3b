using System.Collections;
using UnityEngine;

namespace UIManager
{
    /// <summary>
    /// Fades the scene's black cover in and out through the CanvasGroup on its object. Out and In can
    /// be yielded on, and start their own coroutine, so they also work when called without waiting.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class FadeToBlack : MonoBehaviour
    {
        public static FadeToBlack instance;

        /// <summary>
        /// Opacity of the black cover: 0 clear, 1 black.
        /// </summary>
        public float alpha;

        private Coroutine fade;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Fades to black over the given seconds.
        /// </summary>
        public Coroutine Out(float duration = 1f)
        {
            return FadeTo(1f, duration);
        }

        /// <summary>
        /// Fades back to clear over the given seconds.
        /// </summary>
        public Coroutine In(float duration = 1f)
        {
            return FadeTo(0f, duration);
        }

        protected Coroutine FadeTo(float target, float duration)
        {
            if (fade != null)
            {
                StopCoroutine(fade);
            }
            fade = StartCoroutine(Fade(target, duration));
            return fade;
        }

        IEnumerator Fade(float target, float duration)
        {
            CanvasGroup cover = GetComponent<CanvasGroup>();
            float from = alpha;
            // Real time, so a fade also runs while the game is paused.
            for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
            {
                cover.alpha = alpha = Mathf.Lerp(from, target, t / duration);
                yield return null;
            }
            cover.alpha = alpha = target;
        }
    }
}
