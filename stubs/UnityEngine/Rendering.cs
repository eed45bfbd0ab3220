// Stand-in for the Unity engine (UnityEngine): renderers and the assets they show (sprites, textures, materials,
// animator controllers). They keep their values and draw nothing; a host may make blank placeholders with `new`.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Sprite : Object
    {
        // A blank sprite is 100×100 pixels at 100 pixels per unit with its pivot in the middle: one unit square.
        Rect rect = new Rect(0f, 0f, 100f, 100f);
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        const float PixelsPerUnit = 100f;
        Texture2D tex;

        public Texture2D texture => tex ??= new Texture2D();

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { tex = texture, rect = rect, pivot = pivot, name = texture ? texture.name : "" };

        // The physics shape of a sprite with no cut-outs: one path, its rectangle around the pivot, in units.
        public int GetPhysicsShapeCount() => 1;
        public int GetPhysicsShape(int shapeIdx, List<Vector2> physicsShape)
        {
            float w = rect.width / PixelsPerUnit, h = rect.height / PixelsPerUnit;
            float x0 = -pivot.x * w, y0 = -pivot.y * h;
            physicsShape.Add(new Vector2(x0, y0));
            physicsShape.Add(new Vector2(x0 + w, y0));
            physicsShape.Add(new Vector2(x0 + w, y0 + h));
            physicsShape.Add(new Vector2(x0, y0 + h));
            return 4;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
