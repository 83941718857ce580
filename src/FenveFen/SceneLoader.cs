using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FenveFen
{
    /// <summary>
    /// Kept singleton that switches scenes. The scene is loaded asynchronously and its progress is
    /// reported from 0 to 1 through OnLoadProgressChange.
    /// </summary>
    public class SceneLoader : MonoBehaviour
    {
        public enum TransitionMethod
        {
            Default,
            Tween
        }

        public delegate void LoadProgressChange(float progress);
        public static event LoadProgressChange OnLoadProgressChange;

        public float defaultTweenDuration = 0.5f;                   // Fade time used when no duration is given

        private static SceneLoader instance;

        /// <summary>
        /// The loader of the scene, or a new kept one when the scene has none.
        /// </summary>
        public static SceneLoader Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<SceneLoader>();
                    if (instance == null)
                    {
                        instance = new GameObject("SceneLoader").AddComponent<SceneLoader>();
                    }
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }

        void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void SwitchToScene(Scenes scene, TransitionMethod method = TransitionMethod.Default, float duration = -1, LoadSceneMode mode = LoadSceneMode.Single)
        {
            StartCoroutine(LoadScene(scene.ToString(), method, duration, mode));
        }

        IEnumerator LoadScene(string sceneName, TransitionMethod method, float duration, LoadSceneMode mode)
        {
            SetProgress(0);

            // The tween transition waits for the fade before the load starts.
            if (method == TransitionMethod.Tween)
            {
                yield return new WaitForSeconds(duration < 0 ? defaultTweenDuration : duration);
            }

            AnalyticsManager.LogEvent(AnalyticsEvents.LogScreen, sceneName);

            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName, mode);
            // Loading ends at 0.9, before the scene activates; reported as 1 there, while the old scene still shows it.
            while (!operation.isDone)
            {
                SetProgress(operation.progress / 0.9f);
                yield return null;
            }
        }

        void SetProgress(float progress)
        {
            if (OnLoadProgressChange != null)
            {
                OnLoadProgressChange(progress);
            }
        }
    }
}
