// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin): the social platform that
// UnityEngine.Social uses; here the local stand-in platform (UnityEngine.SocialPlatforms.LocalSocialPlatform).
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : LocalSocialPlatform
    {
        private static readonly PlayGamesPlatform TheInstance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance { get { return TheInstance; } }

        /// <summary>Makes this platform Social.Active (it already is unless something else was set).</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = TheInstance;
            return TheInstance;
        }
    }
}
