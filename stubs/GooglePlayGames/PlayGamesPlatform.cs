// Stand-in for the GooglePlayGames package (a sign-in service, not rebuilt): Activate makes it the platform behind
// UnityEngine.Social, which is the stand-in's local sign-in.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static bool Activated { get; private set; }

        public static PlayGamesPlatform Activate()
        {
            Activated = true;
            return Instance;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    internal static class Namespace { }
}
