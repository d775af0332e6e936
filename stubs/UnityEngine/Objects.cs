// Stand-in of the Unity engine for this project: objects, game objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        internal bool destroyed;

        internal object Copy() => MemberwiseClone();

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        /// <summary>Clones a game object with its children and components into the active scene.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be cloned here: a component fails this cast, whereas Unity's
            // Instantiate clones the component's whole game object and returns the matching
            // component of the copy.
            var source = (GameObject)(Object)original;
            var clone = Host.Clone(source, null);
            clone.name = source.name + "(Clone)";
            Host.AwakeAll(clone);
            return (T)(Object)clone;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = Instantiate(original);
            var transform = ((GameObject)(Object)clone).transform;
            transform.position = position;
            transform.rotation = rotation;
            return clone;
        }

        /// <summary>Marks the object at once; it is removed at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            Host.Mark(o);
        }

        public static void DestroyImmediate(Object o)
        {
            Host.Mark(o);
            Host.RemoveDestroyed();
        }

        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? ((Component)o).gameObject;
            go.transform.root.gameObject.keep = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        internal bool asset;
        bool active = true;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        /// <summary>A RectTransform among the types makes the object's transform a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Host.objects.Add(this);
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity's SetActive also sends OnEnable or OnDisable to
            // the object's scripts.
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Host.AwakeAll(this);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>A bare name finds an active object; a path "A/B" walks from an active root A by child names.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            if (parts.Length == 1)
            {
                return Host.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            }
            var transform = Host.SceneObjects().FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeSelf)?.transform;
            for (var i = 1; i < parts.Length && transform != null; i++)
            {
                transform = transform.Find(parts[i]);
            }
            return transform?.gameObject;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, unlike Unity, which throws.
            return Host.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Pending { target = this, method = methodName, due = Time.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(p => p.target == this && p.method == methodName);
        }
    }

    /// <summary>World position and rotation compose with the parent's; Rotate and Translate work in local space.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // The local position and rotation are kept, so the world place moves with the new
                // parent; Unity's parent setter keeps the world position and rotation instead.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        internal Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            // Parent scale is left out here, while Unity's world position also applies the
            // parents' scale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }

        public Transform Find(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name && !c.destroyed);
        }
    }

    public class RectTransform : Transform
    {
    }
}
