// Stand-in for the namespaces of third-party assets that the game's files import and use no type of.
// Compiled into the game's assembly (src/Game.csproj links it): an empty namespace is seen only there.
namespace Candlelight { }
namespace MarchingBytes { }
namespace DarkTonic.MasterAudio { }
namespace Com.LuisPedroFonseca.ProCamera2D { }
namespace PathologicalGames { }
namespace GoogleSpreadsheetForUnity.Simple { }
namespace Opencoding.CommandHandlers { }
namespace Opencoding.Console { }
namespace Opencoding.CommandHandlerSystem { }
namespace OpenCoding.Extensions { }
namespace DG.Tweening { }
namespace GA.Social { }
namespace GA.Social.SA_Scripts { }
namespace GA.Social.Internal { }
namespace SA.Common.Presentation { }
namespace Facebook.MiniJSON { }
namespace ScreenUtils { }
