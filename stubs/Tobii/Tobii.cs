// Stand-in for the Tobii eye-tracking packages, which the scripts import but do not call: the namespaces only.
namespace Tobii.Gaming
{
    internal static class Namespace { }
}

namespace Tobii.G2OM
{
    internal static class Namespace { }
}
