// Stand-in for the Unity engine: namespaces the scripts import without using anything from them
// (UnityEngine.Events, UnityEngine.XR, UnityEngine.Rendering, UnityEngine.Playables, UnityEngine.Assertions); each
// holds one empty type so that it exists.
namespace UnityEngine.Events { class Imported { } }
namespace UnityEngine.XR { class Imported { } }
namespace UnityEngine.Rendering { class Imported { } }
namespace UnityEngine.Playables { class Imported { } }
namespace UnityEngine.Assertions { class Imported { } }
