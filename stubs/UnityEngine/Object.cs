// Engine stand-in: a plain replacement for the Unity 3/4 engine API that the game's scripts call.
// Nothing is drawn. The host (example/Player) builds scenes and runs frames through Host.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Host.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
            g.keep = true;
        }

        /// <summary>
        /// Accepts only a GameObject, as the cast shows, and ignores the rotation; Unity also
        /// clones from a Component, returning the copy's matching component, and applies the
        /// rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject g = ((GameObject)original).copy();
            g.transform.position = position;
            return g;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public bool active = true;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!Host.buildingPrefab) Host.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components) if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            attach(c);
            return c;
        }

        void attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Host.added(b);
        }

        /// <summary>
        /// Copies only this object's own components, not its child objects, and each one by a
        /// shallow MemberwiseClone, so its references to other objects still point at the
        /// originals; Unity's Instantiate copies the whole hierarchy and redirects such references
        /// into the copy.
        /// </summary>
        internal GameObject copy()
        {
            GameObject g = new GameObject(name + "(Clone)") { layer = layer, tag = tag };
            g.transform.localScale = transform.localScale;
            foreach (Component c in components) if (!(c is Transform)) g.attach(c.copy());
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        internal Component copy()
        {
            Component c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b) b.started = false;
            return c;
        }
    }

    // Positions are world positions; there is no rotation. Setting a parent keeps world position and scale.
    public sealed class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position, s = lossyScale;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (_parent != null) _parent.children.Add(this);
                position = p;
                localScale = _parent == null ? s : divide(s, _parent.lossyScale);
            }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : multiply(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + multiply(_parent.lossyScale, localPosition); }
            set { localPosition = _parent == null ? value : divide(value - _parent.position, _parent.lossyScale); }
        }

        public void Translate(Vector3 translation) { position += translation; }

        /// <summary>
        /// Matches only a direct child's exact name; Unity also accepts a slash-separated path to a
        /// deeper child.
        /// </summary>
        public Transform FindChild(string name)
        {
            foreach (Transform c in children) if (c.gameObject.name == name) return c;
            return null;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        static Vector3 multiply(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        // A zero scale cannot be undone: the value stays as it is on that axis.
        static float divide(float a, float b) { return b == 0 ? a : a / b; }
        static Vector3 divide(Vector3 a, Vector3 b) { return new Vector3(divide(a.x, b.x), divide(a.y, b.y), divide(a.z, b.z)); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Host.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
            return new Coroutine();
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Invocation { target = this, method = methodName, time = Time.time + time });
        }
    }

    public sealed class Coroutine { }
}
