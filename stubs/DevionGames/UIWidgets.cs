// Stand-in for the DevionGames UIWidgets package, which scripts import but do not call: the namespace only.
namespace DevionGames.UIWidgets
{
    internal static class Namespace { }
}
