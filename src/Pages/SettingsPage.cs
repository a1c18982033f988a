/*
 * A settings page that keeps the music and SFX toggles in step with the audio system, wires
 * buttons to the terms, privacy and partners pages, and signs in to or out of Google Play Games
 * for the leaderboard. In debug mode it also shows the app version and a reset button that deletes
 * every ObscuredPrefs entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;


namespace Pages
{
    /// <summary>
    /// Controller for the Settings page.
    /// </summary>
    public class SettingsPage : PagesSystem.PageContent
    {
        // Dependencies
        public UnityEngine.UI.Button ResetGameButton;
        public UnityEngine.UI.Button debugWelcomeButton;
        public UnityEngine.UI.Button TermsAndConditions;
        public UnityEngine.UI.Button PrivacyPolicy;
        public Toggle MusicToggle, SFXToggle;
        public UnityEngine.UI.Button partnersButton;
        public UnityEngine.UI.Text Version;
        public GameObject gpgsLoginButton;
        public GameObject gpgsLogoutButton;

        private void Start()
        {
            // The toggles take the stored audio state before their listeners are added, so this
            // first assignment does not call MuteMusic or MuteSFX.
            SFXToggle.isOn = Audio.AudioMasterSystem.SFXOn;
            MusicToggle.isOn = Audio.AudioMasterSystem.MusicOn;

            MusicToggle.onValueChanged.AddListener(MuteMusic);
            SFXToggle.onValueChanged.AddListener(MuteSFX);

            if (DebugHelpers.DebugMode.DebugModeState)
            {
                Version.gameObject.SetActive(true);
                Version.text = string.Format("Version {0}", Application.version);
                ResetGameButton.gameObject.SetActive(true);
                // This button only deletes all ObscuredPrefs keys.
                ResetGameButton.onClick.AddListener(() => { ObscuredPrefs.DeleteAll(); 
                
                  
                }); 
            }

            PagesSystem.PageUtilities.AddListenerToPageButton<CodeRedemptionTermsAndConditionsPage>(TermsAndConditions, true);
            PagesSystem.PageUtilities.AddListenerToPageButton<PrivacyPolicyPage>(PrivacyPolicy, true);
            PagesSystem.PageUtilities.AddListenerToPageButton<PartnersPage>(partnersButton, true);
        }

        private void MuteMusic(bool soundOn)
        {
            // Each toggle passes a mixer volume name with its new state, then records the state
            // that Start reads back into the toggle.
            Audio.AudioMasterSystem.TurnOnOffSound("BackgroundMusicVolume", soundOn, false);
            Audio.AudioMasterSystem.MusicOn = soundOn;
        }

        private void MuteSFX(bool soundOn)
        {
            Audio.AudioMasterSystem.TurnOnOffSound("UISoundVolume", soundOn, false);
            Audio.AudioMasterSystem.SFXOn = soundOn;
        }

        public void ResetWelcome()
        {
            WelcomePage.ShowOnFirstTime = true;
        }

        // UI Properties
        public override bool IsTitleBarVisible { get { return true; } }
        public override string Title { get { return "SETTINGS"; } }
        public override bool IsProfileButtonVisibe { get { return false; } }

        // Navigation
        public override void OnNavigatedFrom() { }
        public override void OnNavigatedTo(PagesSystem.NavigationParameters parameters) { }

        public void LoginToSocialLeaderboard()
        {
            gpgsLoginButton.SetActive(false);

            // The login button is hidden while authentication is pending; the callback shows
            // whichever button matches the result and clears the explicit sign-out flag even when
            // sign-in fails.
            Social.localUser.Authenticate((bool success) =>
            {
                Debug.Log("Login success? " + success);
                gpgsLoginButton.SetActive(!success);
                gpgsLogoutButton.SetActive(success);

                GooglePlayAccountHelper.HasExplicitySignedOut = false;
            });
        }

        public void LogoutOfGPGS()
        {
            // The explicit sign-out flag is set before signing out, and a later login clears it
            // again.
            GooglePlayAccountHelper.HasExplicitySignedOut = true;
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            gpgsLogoutButton.SetActive(false);
            gpgsLoginButton.SetActive(true);
        }

    }
}
