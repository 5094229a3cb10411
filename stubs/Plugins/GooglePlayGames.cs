// Stand-in for the Google Play Games plug-in (a sign-in service): Activate makes it the social
// platform, SignOut signs the local user of UnityEngine.Social out.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() { return Instance; }
        public void SignOut() { UnityEngine.Social.SignOut(); }
    }
}
