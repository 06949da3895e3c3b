// Stand-in for the UnmmoSDK package, which a script imports but does not call: the namespace only.
namespace UnmmoSDK
{
    internal static class Namespace { }
}
