// Stand-in for the TrailsFX package, which a script imports but does not call: the namespace only.
namespace TrailsFX
{
    internal static class Namespace { }
}
