// Stand-in for the Neocortex package, which a script imports but does not call: the namespace only.
namespace Neocortex
{
    internal static class Namespace { }
}
