// Stand-in for libraries the scripts import but use nothing from: each namespace with the
// library's main type, empty, so that the using lines compile.

namespace DarkTonic.MasterAudio { public class MasterAudio { } }             // Master Audio
namespace Spine.Unity { public class SkeletonAnimation { } }                // Spine runtime
namespace I2.Loc { public static class LocalizationManager { } }            // I2 Localization
namespace NaughtyAttributes { public class ShowIfAttribute : System.Attribute { } }
namespace RengeGames.HealthBars { public class RadialSegmentedHealthBar { } }
namespace RedBlueGames.Tools.TextTyper { public class TextTyper { } }
namespace Coffee.UIExtensions { public class UIParticle { } }
namespace SickDev.LevelSystem { public class LevelSystem { } }
