// Stand-in for UnityEngine.Video.VideoPlayer (Unity engine): prepare/play/stop state, playback time in scaled frame time, and the prepared and end-of-clip events; no picture.
namespace UnityEngine.Video
{
	/// <summary>
	/// Prepare completes in a later frame (isPrepared, then prepareCompleted). Play prepares first if
	/// needed, then plays; each frame adds Time.deltaTime to time. When time reaches length,
	/// loopPointReached is raised; a looping player wraps and goes on, another one stops.
	/// </summary>
	public sealed class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);

		private bool m_Preparing;
		private int m_PrepareFrame;
		private bool m_PlayWhenPrepared;

		public event EventHandler prepareCompleted;
		public event EventHandler loopPointReached;
		// Frames are never dropped here, so frameDropped is never raised.
#pragma warning disable 67
		public event EventHandler frameDropped;
#pragma warning restore 67

		public Camera targetCamera { get; set; }
		public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.AudioSource;
		public bool isLooping { get; set; }

		/// <summary>Clip length in seconds; the setter is stand-in only (there is no clip), default 5 s.</summary>
		public double length { get; set; } = 5.0;

		/// <summary>Playback position in seconds.</summary>
		public double time { get; set; }

		public bool isPrepared { get; private set; }
		public bool isPlaying { get; private set; }

		public void Prepare()
		{
			if (isPrepared || m_Preparing)
			{
				return;
			}
			m_Preparing = true;
			m_PrepareFrame = Time.frameCount;
		}

		public void Play()
		{
			if (!isPrepared)
			{
				m_PlayWhenPrepared = true;
				Prepare();
				return;
			}
			isPlaying = true;
		}

		/// <summary>Stops and releases the prepared clip: time back to 0, isPrepared false.</summary>
		public void Stop()
		{
			isPlaying = false;
			isPrepared = false;
			m_Preparing = false;
			m_PlayWhenPrepared = false;
			time = 0.0;
		}

		private void Update()
		{
			if (m_Preparing && Time.frameCount > m_PrepareFrame)
			{
				m_Preparing = false;
				isPrepared = true;
				Raise(prepareCompleted);
				if (m_PlayWhenPrepared && isPrepared)
				{
					m_PlayWhenPrepared = false;
					isPlaying = true;
				}
				return;
			}
			if (!isPlaying)
			{
				return;
			}
			time += Time.deltaTime;
			if (time >= length)
			{
				if (isLooping && length > 0.0)
				{
					time %= length;
				}
				else
				{
					isPlaying = false;
					time = length;
				}
				Raise(loopPointReached);
			}
		}

		private void OnDisable()
		{
			Stop();
		}

		private void Raise(EventHandler handler)
		{
			if (handler != null)
			{
				handler(this);
			}
		}
	}
}
