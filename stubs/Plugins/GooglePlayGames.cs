// Stand-in for the Google Play Games plug-in: sign-in (Activate makes it the social platform,
// SignOut signs the local user of UnityEngine.Social out) and its saved games (a named save is
// opened, its bytes written and read back; each named save is kept in the folder
// Application.persistentDataPath/Cloud). Saved games answer only a signed-in user
// (UnityEngine.Social.localUser.authenticated).
using System.IO;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() { return Instance; }
        public void SignOut() { UnityEngine.Social.SignOut(); }
        public SavedGames SavedGames { get; } = new SavedGames();
    }

    /// <summary>A named save, as SavedGames.Open hands it out.</summary>
    public class SavedGame
    {
        internal string file;
    }

    public class SavedGames
    {
        static bool SignedIn { get { return UnityEngine.Social.localUser.authenticated; } }

        /// <summary>The named save; null when no user is signed in.</summary>
        public SavedGame Open(string name)
        {
            return SignedIn ? new SavedGame { file = Path.Combine(UnityEngine.Application.persistentDataPath, "Cloud", name) } : null;
        }

        public void Write(SavedGame save, byte[] data)
        {
            if (!SignedIn) return;
            Directory.CreateDirectory(Path.GetDirectoryName(save.file));
            File.WriteAllBytes(save.file, data);
        }

        /// <summary>The save's bytes; null when none were written or no user is signed in.</summary>
        public byte[] Read(SavedGame save)
        {
            return SignedIn && File.Exists(save.file) ? File.ReadAllBytes(save.file) : null;
        }
    }
}
