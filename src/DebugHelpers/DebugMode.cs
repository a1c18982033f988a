/*
 * Stores a global debug flag in PlayerPrefs and lets a button toggle it. Each toggle shows or
 * hides the log-in button, the login-name label and any extra debug objects to match. Other debug
 * helpers read the static DebugModeState to decide whether to show themselves. The log-in button
 * signs out of Google Play Games when the user is authenticated and otherwise starts
 * authentication. Its label is refreshed every frame. Public methods trigger a test navigation,
 * screen fades and a mobile audio status log.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

namespace DebugHelpers
{
    public class DebugMode : MonoBehaviour
    {
        /// <summary>
        /// Awake assigns this backing field directly, so reading the saved value at startup does
        /// not write it back to prefs.
        /// </summary>
        public static bool _debugModeState;
        public static bool DebugModeState
        {
            get
            {
                return _debugModeState;
            }

            set
            {
                _debugModeState = value;
                // PlayerPrefs has no bool type, so true is stored as 1 and false as 0.
                PlayerPrefs.SetInt("DebugModeState", (_debugModeState ? 1 : 0));
            }
        }

        public Button ShowDebug;
        public Button LogButton;
        public DebugShowLoginName showLoginName;

        private Text TextOnButton;

        public GameObject[] debugObjects;

        private void Awake()
        {
            
            //read value from player prefs at application startup
            _debugModeState = (PlayerPrefs.GetInt("DebugModeState", 0) == 1);
            
            LogButton.onClick.AddListener(LogButonBehaviour);

            TextOnButton = LogButton.transform.GetComponentInChildren<Text>();

            // The toggle goes through the property, so the new state is saved before visibility is
            // refreshed.
            ShowDebug.onClick.AddListener(() =>
            {
                DebugModeState = !DebugModeState;
                SetLocalButtons();
            });
        }

        private void OnEnable()
        {
            // Visibility is reapplied each time the object is enabled, so a state changed while it
            // was inactive takes effect.
            SetLocalButtons();
        }

        private void SetLocalButtons()
        {
            LogButton.gameObject.SetActive(DebugModeState);

            showLoginName.gameObject.SetActive(DebugModeState);

            for (int i = 0; i < debugObjects.Length; i++)
            {
                debugObjects[i].SetActive(DebugModeState);
            }
        }

        private void LogButonBehaviour()
        {
            if (Social.localUser.authenticated)
            {
                ((PlayGamesPlatform)Social.Active).SignOut();
            }

            else
            {
                // The result is ignored here; Update shows the outcome through the button label.
                Social.localUser.Authenticate(result =>
                {
                });
            }
        }

        private void Update()
        {
            TextOnButton.text = Social.localUser.authenticated ? "Log out" : "Log in";
        }

        public void LoadBlurTest(){
            Singleton<PagesSystem.PageStack>.Instance.Navigate<Pages.BlurTestPage>(PagesSystem.NavigationParameters.None, true, false, false);
        }
        
        public void FadeInOverlay(){
            Singleton<ScreenFade>.Instance.FadeIn(1.0f);
        }
        
        public void FadeOutOverlay(){
            Singleton<ScreenFade>.Instance.FadeOut(1.0f);
        }
        
        public void IsAudioPlaying(){
            if(Application.platform == RuntimePlatform.Android){
                Debug.Log("Audio playing? " + GLTAndroidAudio.IsMusicPlaying());
                Debug.Log("AUDIO PLAYING VIA PLUGIN? " + OnAudioFocusChangedListener.Android.AndroidMusicHandler.IsMusicActive);
            }
            else if(Application.platform == RuntimePlatform.IPhonePlayer){
                Debug.Log("Audio playing? " + GLTiOSAudioPlugin.IsMusicPlaying());
            }
            else
                Debug.Log("Not supported on this platform. Only Android/iOS");
        }

    }
}
