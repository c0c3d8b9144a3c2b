// Stand-in for Google Play Games' PlayGamesPlatform (GooglePlayGames; no Play services here): the
// never-signed-in platform of Social (UnityEngine.SocialPlatforms.Local), sign-in always fails.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;
        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance ?? (instance = new PlayGamesPlatform());
            return instance;
        }

        public void SignOut() { }
    }
}
