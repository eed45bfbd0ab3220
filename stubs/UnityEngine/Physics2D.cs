// Stand-in for the Unity engine (UnityEngine): 2D colliders. They keep their shapes; there is no physics simulation.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[][] paths = { new Vector2[0] };

        public int pathCount
        {
            get => paths.Length;
            set { int old = paths.Length; System.Array.Resize(ref paths, value < 0 ? 0 : value); for (int i = old; i < paths.Length; i++) paths[i] = new Vector2[0]; }
        }

        public void SetPath(int index, Vector2[] points) => paths[index] = (Vector2[])points.Clone();
    }
}
