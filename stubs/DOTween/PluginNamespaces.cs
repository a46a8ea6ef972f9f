// Stand-in for the DOTween tweening library: the plugin namespaces LevelControl imports but does not use.
// A namespace exists for another assembly only through a type in it, hence one empty internal class each.
namespace DG.Tweening.Plugins
{
    internal static class Placeholder
    {
    }
}

namespace DG.Tweening.Plugins.Core
{
    internal static class Placeholder
    {
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    internal static class Placeholder
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    internal static class Placeholder
    {
    }
}
