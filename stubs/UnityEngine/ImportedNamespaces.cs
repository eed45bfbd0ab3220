// Stand-in for the Unity engine: namespaces the scripts import without using anything from them
// (UnityEngine.XR, UnityEngine.Rendering, UnityEngine.Playables, UnityEngine.Assertions); each holds its main type, empty.
namespace UnityEngine.XR { public static class XRSettings { } }
namespace UnityEngine.Rendering { public class GraphicsSettings { } }
namespace UnityEngine.Playables { public struct PlayableGraph { } }
namespace UnityEngine.Assertions { public static class Assert { } }
