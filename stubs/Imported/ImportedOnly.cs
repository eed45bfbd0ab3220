// Stand-in for libraries the scripts import but use nothing from: each namespace holds one empty type so that the
// using lines compile.
namespace DarkTonic.MasterAudio { class Imported { } }
namespace Spine.Unity { class Imported { } }
namespace I2.Loc { class Imported { } }
namespace NaughtyAttributes { class Imported { } }
namespace RengeGames.HealthBars { class Imported { } }
namespace RedBlueGames.Tools.TextTyper { class Imported { } }
namespace Coffee.UIExtensions { class Imported { } }
namespace SickDev.LevelSystem { class Imported { } }
