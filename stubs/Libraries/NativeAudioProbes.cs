// Stand-in for the maker's native audio plugins (GLTAndroidAudio, GLTiOSAudioPlugin and
// OnAudioFocusChangedListener.Android.AndroidMusicHandler): they ask the device whether another app
// plays music; here no other app does, so each answers false.

public static class GLTAndroidAudio
{
    public static bool IsMusicPlaying()
    {
        return false;
    }
}

public static class GLTiOSAudioPlugin
{
    public static bool IsMusicPlaying()
    {
        return false;
    }
}

namespace OnAudioFocusChangedListener.Android
{
    public static class AndroidMusicHandler
    {
        public static bool IsMusicActive { get { return false; } }
    }
}
