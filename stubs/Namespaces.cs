// Stand-in for the outside libraries that src imports with `using` but never takes a type from: their namespaces.
// A namespace with no type in it does not reach a referencing assembly, so each holds one internal, unused marker class.

namespace com.BehaviorTree
{
    internal static class NamespaceMarker
    {
    }
}

namespace cfg.common
{
    internal static class NamespaceMarker
    {
    }
}

namespace cfg.extend
{
    internal static class NamespaceMarker
    {
    }
}

namespace Dreamteck.Splines.Primitives
{
    internal static class NamespaceMarker
    {
    }
}

namespace Lib.core.manager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Lib.core.message
{
    internal static class NamespaceMarker
    {
    }
}

namespace Lib.core.storage
{
    internal static class NamespaceMarker
    {
    }
}

namespace Lib.core.ui
{
    internal static class NamespaceMarker
    {
    }
}

namespace Lib.manager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Lib.ui
{
    internal static class NamespaceMarker
    {
    }
}

namespace LocalModels.Bean
{
    internal static class NamespaceMarker
    {
    }
}

namespace LuaInterface
{
    internal static class NamespaceMarker
    {
    }
}

namespace Protocol
{
    internal static class NamespaceMarker
    {
    }
}

namespace Rebirth.Log
{
    internal static class NamespaceMarker
    {
    }
}

namespace Rebirth.Sound
{
    internal static class NamespaceMarker
    {
    }
}

namespace RoleAndEquip
{
    internal static class NamespaceMarker
    {
    }
}

namespace StarkSDKSpace
{
    internal static class NamespaceMarker
    {
    }
}

namespace StateMachine
{
    internal static class NamespaceMarker
    {
    }
}

namespace system.cmds
{
    internal static class NamespaceMarker
    {
    }
}

namespace system.data
{
    internal static class NamespaceMarker
    {
    }
}

namespace system.resource.config
{
    internal static class NamespaceMarker
    {
    }
}

namespace UniRx
{
    internal static class NamespaceMarker
    {
    }
}

namespace XLua
{
    internal static class NamespaceMarker
    {
    }
}
