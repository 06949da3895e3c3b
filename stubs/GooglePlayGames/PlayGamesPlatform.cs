// Stand-in for the GooglePlayGames package (a sign-in service, not rebuilt): Activate has nothing to switch, as
// UnityEngine.Social is already the stand-in's local sign-in.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate() { }
    }
}

namespace GooglePlayGames.BasicApi
{
    internal static class Namespace { }
}
