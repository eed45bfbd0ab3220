// Stand-in for the Unity engine (UnityEngine): layer names. The scripts name one layer, "Ignore Raycast"; the scenes
// put every object on layer 0, the default one.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "Ignore Raycast" };

        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
    }
}
