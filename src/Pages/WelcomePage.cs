/*
 * Shows the first-run welcome page, which either plays a scripted image sequence or an intro video
 * and then moves on to the missions page. The video starts only after two events: the player
 * finishes Prepare, and the page's entrance transition completes. Whichever of the two comes
 * second starts playback. On iPhone the frame rate is lowered while the video plays and restored
 * when leaving. Background music stops while the page is enabled, and menu music resumes when it
 * is disabled.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Audio;

namespace Pages
{
	public class WelcomePage : PageContent
	{
		private const string SHOW_PREFS_TAG = "ShowWelcomeOnFirstTime";

		/// <summary>
		/// Reads true until the player first navigates away from this page. After that it is stored
		/// as false in obscured prefs.
		/// </summary>
		public static bool ShowOnFirstTime
		{
			get { return ObscuredPrefs.GetBool(SHOW_PREFS_TAG, true); }
			set { ObscuredPrefs.SetBool(SHOW_PREFS_TAG, value); }
		}

		public Button ForwardButton;

		public WelcomePageSequence welcomePageSequence;
		
		public VideoPlayer videoPlayer;
		public Image background;
		/// <summary>
		/// Frame rate to restore on iPhone when leaving. If the video never played, this initial 60
		/// is what gets applied.
		/// </summary>
		private int m_GameFrameRate = 60;
		
		private bool m_MusicOn = true;

		private bool m_VideoPrepared, m_VideoWantsPlay;

		private void Start()
		{
			if (videoPlayer)
			{
				// On iPhone the video's audio goes straight to the device instead of through an
				// AudioSource.
				if (Application.platform == RuntimePlatform.IPhonePlayer)
					videoPlayer.audioOutputMode = VideoAudioOutputMode.Direct;
				videoPlayer.targetCamera = Camera.main;
				videoPlayer.Prepare();
				videoPlayer.loopPointReached += OnVideoComplete;
				videoPlayer.prepareCompleted += OnVideoPrepared;
				videoPlayer.frameDropped += (source) =>
				{
					Debug.Log("frame dropped " + Time.frameCount);
				};
			}
		}

		private void OnEnable()
		{
			AudioMasterSystem.StopPlayingBackgroundMusicSource();
		}

		private void OnDisable()
		{
			if (AudioLibrary.Instance != null)
			{
                AudioMasterSystem.PlayBackgroundMusicAudio(AudioLibrary.Instance.MenuBackgroundMusic);
            }
        }

		public override bool CanStayOnStack { get { return false; } }

		public override bool IsBackButtonVisible { get { return false; } }
		public override bool IsProfileButtonVisibe { get { return false; } }
		public override bool IsWholeTitleBarVisible { get { return false; } }

		public override void OnNavigatedFrom()
		{
			ShowOnFirstTime = false;
		}

		public override void OnNavigatedTo(NavigationParameters parameters)
		{

		}

		public override void OnNavigatedToAnimationComplete()
		{
			if (welcomePageSequence)
			{
				welcomePageSequence.PlayAnimation();
			}
			else if (videoPlayer)
			{
				m_VideoWantsPlay = true;
				TryPlayVideo();
			}
		}

		private void TryPlayVideo()
		{
			if (m_VideoPrepared && m_VideoWantsPlay)
			{
				PlayVideo();
			}
		}

		private void PlayVideo()
		{
			// Captures the current target before the iPhone override so OnContinuePressed can put
			// it back.
			m_GameFrameRate = Application.targetFrameRate;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				Application.targetFrameRate = 25;

			videoPlayer.Play();
			background.enabled = false;
		}

		private void OnVideoPrepared(VideoPlayer source)
		{
			m_VideoPrepared = true;
			TryPlayVideo();
		}

		private void OnVideoComplete(VideoPlayer source)
		{
			OnContinuePressed();
		}

		public void OnContinuePressed()
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				Application.targetFrameRate = m_GameFrameRate;
			
			PageStack.Instance.Navigate<MissionsPage>(NavigationParameters.None, true, false, false);
		}
	}
}
