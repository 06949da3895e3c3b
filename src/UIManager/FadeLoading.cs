using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UIManager
{
    /// <summary>
    /// The black cover that hides scene loads: a black image on a canvas over everything. It
    /// creates itself when first asked for, survives loads, and fades back in by itself once a
    /// scene has loaded, since the objects that asked for the fade out are gone by then.
    /// </summary>
    public class FadeLoading : FadeToBlack
    {
        private static FadeLoading instance;

        public static FadeLoading Instance
        {
            get
            {
                if (!instance)
                {
                    new GameObject("FadeLoading").AddComponent<FadeLoading>();
                }
                return instance;
            }
        }

        void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            Canvas canvas = gameObject.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.sortingOrder = short.MaxValue;
            gameObject.AddComponent<Image>().color = Color.black;
            GetComponent<CanvasGroup>().alpha = alpha;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (alpha > 0f)
            {
                In();
            }
        }

        /// <summary>
        /// Fades out, loads the scene and sets the time scale; the fade in follows the load.
        /// </summary>
        public void LoadScene(string sceneName, float timeScale)
        {
            StartCoroutine(FadeAndLoad(sceneName, timeScale));
        }

        IEnumerator FadeAndLoad(string sceneName, float timeScale)
        {
            yield return Out();
            SceneManager.LoadScene(sceneName);
            Time.timeScale = timeScale;
        }
    }
}
