// Stand-in for UnityEngine.Video.VideoAudioOutputMode (Unity engine): where a video's sound goes.
namespace UnityEngine.Video
{
	public enum VideoAudioOutputMode
	{
		None = 0,
		AudioSource = 1,
		Direct = 2
	}
}
