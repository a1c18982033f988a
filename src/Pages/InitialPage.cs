/*
 * The title page of the menu. Awake wires Missions to WelcomePage while
 * WelcomePage.ShowOnFirstTime holds and to MissionsPage afterwards, and links RedeemCode to
 * CodeRedemptionPage. On the first Awake of the run it fades a black overlay away, holding the
 * dust particles until the fade ends. Every enable checks the device phone id with the backend and
 * starts the menu music. Update opens ExitGamePage when Escape is pressed, unless a wait screen,
 * popup or sending indicator is active; the title bar, back button and profile button are hidden.
 */
using Audio;
using Evrefen;
using PagesSystem;
using PopUp;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
    public class InitialPage : PageContent
    {
        public Button Missions;
        public Button RedeemCode;

        public Image Overlay;
        public ParticleEffect dustParticles;

        /// <summary>
        /// Static, so the fade plays only once per run even when the page object is created again.
        /// </summary>
        private static bool FadeDoneOnce = false;

        public void Awake()
        {
            Utilities.IsNotNull(Missions);
            Utilities.IsNotNull(RedeemCode);

            #region Missions.onClick.AddListener

            Missions.onClick.AddListener(
                () =>
                {

                    if (WelcomePage.ShowOnFirstTime)
                    {
                        PageStack.Instance.Navigate<WelcomePage>();
                    }
                    else
                    {
                        PageStack.Instance.Navigate<MissionsPage>();
                    }
                }
            ); 
            #endregion

            PageUtilities.AddListenerToPageButton<CodeRedemptionPage>(RedeemCode, true);

            if (!FadeDoneOnce)
            {
                FadeOutOverlay();
            }
        }

        private void OnEnable()
        {
            BackendCommunication.CheckDevicePhoneId();

            AudioMasterSystem.PlayBackgroundMusicAudio(Singleton<AudioLibrary>.Instance.MenuBackgroundMusic);
        }

        private void FadeOutOverlay()
        {
            // Set before the coroutine starts, so a later Awake skips the fade even while this one
            // is still running.
            FadeDoneOnce = true;
            dustParticles.Stop();

            if (Overlay.gameObject.activeSelf == false)
            {
                Overlay.gameObject.SetActive(true);
            }
            StartCoroutine(FadeOutOverlayRoutine());
        }

        private IEnumerator FadeOutOverlayRoutine()
        {
            CanvasRenderer overlayRenderer = Overlay.GetComponent<CanvasRenderer>();

            yield return new WaitForSeconds(0.1f);

            float t = 0f;
            // Fade out the black overlay
            float fadeOutDuration = 0.3f;
            // t grows by deltaTime / 0.3 each frame, so the alpha falls from 1 to 0 in about 0.3
            // s; at 60 fps each frame removes about 0.056.
            while (t < 1f)
            {
                t += Time.deltaTime / fadeOutDuration;

                overlayRenderer.SetAlpha(1f - t);

                yield return null;
            }
            Overlay.gameObject.SetActive(false);
            dustParticles.Play();
        }

        public override bool CanStayOnStack
        {
            get { return base.CanStayOnStack; }
        }

        public override bool IsBackButtonVisible
        {
            get { return false; }
        }

        public override bool IsTitleBarVisible
        {
            get { return false; }
        }

        public override bool IsProfileButtonVisibe
        {
            get { return false; }
        }

        public override string Title
        {
            get { return string.Empty; }
        }

        public override void OnNavigatedFrom()
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        void Update()
        {
            // While any of these overlays is active, Escape is left to them and no quit prompt
            // opens.
            if (PleaseWait.IsActive || PopUp.PopUp.IsActive || SendingRequest.IsActive)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                PageStack.Instance.Navigate<ExitGamePage>(NavigationParameters.None, false, false, false);
            }
        }
    }
}
