// The game's own namespaces that files import and that hold no type.
namespace Studio.ExtensionMethods
{
}

namespace Studio.Studios.Utilities
{
}

namespace Elvomex
{
}

namespace BubbleShootAndRescue.LobbySceneController
{
}
