// Stand-in for Unity's engine (UnityEngine): plain drawing. A renderer is not rebuilt: nothing is
// drawn, and what the scripts asked for (GUI textures, blits, line points, material textures) can
// be read back. The camera casts viewport rays as a pinhole camera from its transform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        public Ray ViewportPointToRay(Vector3 position)
        {
            float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((position.x * 2f - 1f) * tan * aspect, (position.y * 2f - 1f) * tan, 1f);
            // The ray starts at the camera's position here; Unity's starts on the near clip plane.
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader) { this.shader = shader; }

        public Shader shader;
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out Texture t) ? t : null; }
    }

    public static class Graphics
    {
        /// <summary>The last blit asked for: source, destination and material.</summary>
        public static (Texture source, RenderTexture destination, Material material) LastBlit { get; private set; }

        public static void Blit(Texture source, RenderTexture dest, Material mat) { LastBlit = (source, dest, mat); }
    }

    public static class GUI
    {
        public static int depth;
        public static Color color = Color.white;

        /// <summary>What OnGUI drew this frame.</summary>
        public static readonly List<(Rect position, Texture image, Color color)> Drawn = new List<(Rect, Texture, Color)>();

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true)
        {
            // The scaleMode and alphaBlend arguments are ignored and nothing is drawn; only the
            // rectangle, the image and the current GUI.color are recorded.
            Drawn.Add((position, image, color));
        }
    }

    public class LineRenderer : Behaviour
    {
        List<Vector3> points = new List<Vector3>();

        public float startWidth { get; private set; }
        public float endWidth { get; private set; }
        public int positionCount { get { return points.Count; } }
        public Vector3 GetPosition(int index) { return points[index]; }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count)
        {
            while (points.Count < count) points.Add(Vector3.zero);
            if (points.Count > count) points.RemoveRange(count, points.Count - count);
        }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }

        internal override void OnCloned() { points = new List<Vector3>(points); }
    }
}
