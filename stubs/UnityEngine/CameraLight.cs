// Stand-in for the Unity engine (UnityEngine): cameras, lights and particle systems. A camera is orthographic,
// centred on its transform, `orthographicSize` half-heights tall and as wide as the screen's aspect; nothing renders.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera cachedMain;

        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; }
        public float aspect => (float)Screen.width / Screen.height;

        // The first live, enabled camera tagged "MainCamera"; failing that, the first live enabled camera.
        public static Camera main
        {
            get
            {
                if (cachedMain && cachedMain.isActiveAndEnabled && cachedMain.tag == "MainCamera") return cachedMain;
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c || !c.isActiveAndEnabled) continue;
                    if (c.tag == "MainCamera") return cachedMain = c;
                    first ??= c;
                }
                return first;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfH = Screen.height * 0.5f, halfW = Screen.width * 0.5f;
            return new Vector3(halfW + (position.x - c.x) / (orthographicSize * aspect) * halfW,
                               halfH + (position.y - c.y) / orthographicSize * halfH,
                               position.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfH = Screen.height * 0.5f, halfW = Screen.width * 0.5f;
            return new Vector3(c.x + (position.x - halfW) / halfW * orthographicSize * aspect,
                               c.y + (position.y - halfH) / halfH * orthographicSize,
                               c.z + position.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        float simulationSpeed = 1f;

        public MainModule main => new MainModule(this);

        // A handle on the system, as in Unity: setting a value on a copy of the module sets it on the system.
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float simulationSpeed { get => system.simulationSpeed; set => system.simulationSpeed = value; }
        }
    }
}
