/*
 * Namespaces that scripts import but take nothing from. C# needs a type in a namespace for a
 * using directive to resolve, so each holds one internal placeholder.
 */
namespace BrinoRel.UI.Base
{
    internal static class NamespacePlaceholder { }
}

namespace BrinoRel.Engine
{
    internal static class NamespacePlaceholder { }
}

namespace BrinoRel.Res
{
    internal static class NamespacePlaceholder { }
}

namespace BrinoRel.Network.Data
{
    internal static class NamespacePlaceholder { }
}

namespace BrinoRel.EventCenter
{
    internal static class NamespacePlaceholder { }
}

namespace BrinoRel.CMD
{
    internal static class NamespacePlaceholder { }
}

namespace BrinoRel.Animation
{
    internal static class NamespacePlaceholder { }
}

namespace BrinoRel.UI.Window
{
    internal static class NamespacePlaceholder { }
}

namespace BrinoRel.UI.UIEffect
{
    internal static class NamespacePlaceholder { }
}

namespace BaseFramework.Script.BrinoRel.Util
{
    internal static class NamespacePlaceholder { }
}
