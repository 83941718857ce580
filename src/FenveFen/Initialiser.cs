using UnityEngine;
using FenveFen;

namespace FenveFen {
    public class Initialiser : MonoBehaviour {
        public bool dont_sleep;

        /// <summary>
        /// Runs once on wake. sleepTimeout is changed only when dont_sleep is set. DOTween starts
        /// with recycling off, useSafeMode on and verbose logging, and preallocates 200 tweeners
        /// and 10 sequences.
        /// </summary>
        void Awake() {
            if (dont_sleep)
                Screen.sleepTimeout = SleepTimeout.NeverSleep;

            //Initialise firebase remote config
            FirebaseManager.Init();

            //load settings
            GameSettings.UpdateSettings();  //persistent settings

            //Initialise the audio streams
            AudioController.InitStreams(gameObject);

            //Init languages
            Languages.Init();

            //new tween engine settings
            DG.Tweening.DOTween.Init(false, true, DG.Tweening.LogBehaviour.Verbose)
                .SetCapacity(200, 10);
        }

        [ContextMenu("ClearPlayerPrefs")]
        void ClearPlayerPrefs() {
            // Context-menu helper that deletes every PlayerPrefs key for the app.
            PlayerPrefs.DeleteAll();
            Debug.Log("Warning: player prefs cleared");
        }
    }
}
