// Engine stand-in: cameras, renderers, colliders, audio, text and assets. Nothing is drawn or heard.
namespace UnityEngine
{
    // Orthographic only: orthographicSize is half the view's height in world units.
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float farClipPlane = 1000f;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.objects)
                    if (g.active && g.tag == "MainCamera" && g.camera != null) return g.camera;
                return null;
            }
        }

        float pixels { get { return Screen.height / (2f * orthographicSize); } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * pixels + Screen.width / 2f, (p.y - c.y) * pixels + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - Screen.width / 2f) / pixels + c.x, (p.y - Screen.height / 2f) / pixels + c.y, p.z + c.z);
        }

        /// <summary>
        /// The ray starts at the camera's own depth and always points along +z, whereas Unity
        /// starts it at the near clip plane and points it the way the camera faces.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public sealed class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public sealed class MeshCollider : Collider { }
    public sealed class BoxCollider : Collider { }

    public sealed class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, whereas in Unity it also turns false by itself when the
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class TextMesh : Component
    {
        public string text;
        public Font font;
        public float characterSize = 1f;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public sealed class Material : Object
    {
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { mainTexture = source.mainTexture; }
    }

    public sealed class Font : Object
    {
        public Material material = new Material();
    }

    public sealed class TextAsset : Object
    {
        public readonly string text;
        public TextAsset(string text) { this.text = text; }
        public override string ToString() { return text; }
    }

    public enum TextAlignment { Left, Center, Right }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
