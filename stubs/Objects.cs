// Stand-in for the game engine: objects, components, transforms and behaviours. The host makes
// objects with `new GameObject(name)` (live) or `Engine.Prefab(name)` (an asset whose scripts never
// run); Engine does the frames and the lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Only GameObjects can be cloned here, whereas Unity's Instantiate also accepts any
        /// Object, such as a component.
        /// </summary>
        public static GameObject Instantiate(GameObject original) =>
            Engine.Clone(original, original.transform.position, original.transform.rotation);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, position, rotation);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool destroyed;
        internal bool active = true;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            AttachComponent(new Transform());
            if (!asset) Engine.AddLive(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsLive => !isAsset && !destroyed;

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool wasActive = activeInHierarchy;
            if (!value && wasActive && IsLive) Engine.Deactivate(this);
            active = value;
            transform.Touch();
            if (value && activeInHierarchy && IsLive) Engine.Activate(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        /// <summary>Looks on this object, then on its ancestors.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>Host: adds a component; on a live active object its Awake and OnEnable run.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            AttachComponent(component);
            if (IsLive && activeInHierarchy) Engine.Wake(component as MonoBehaviour);
            return component;
        }

        internal void AttachComponent(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (components.Count > 1) transform.Touch();
            if (IsLive) Engine.AddLive(component);
        }

        public void SendMessage(string methodName) => Engine.Send(this, methodName, Array.Empty<object>());

        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, new[] { value });
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    /// <summary>Positions are kept local to the parent, so children follow it (no scale).</summary>
    public class Transform : Component
    {
        private static int changes;
        private int changed;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionValue;
        private Quaternion localRotationValue = Quaternion.identity;

        /// <summary>
        /// The local position and rotation are internal in this stub, so scripts cannot read or set
        /// them. In Unity, Transform.localPosition and Transform.localRotation are public.
        /// </summary>
        internal Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; Touch(); }
        }

        internal Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; Touch(); }
        }

        /// <summary>Marks a change of place, parent, activity or components, for the physics.</summary>
        internal void Touch() { changed = ++changes; }

        /// <summary>The last change of this transform or of an ancestor.</summary>
        internal int Changed() => parentTransform == null ? changed : Math.Max(changed, parentTransform.Changed());

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>Host: the children, in the order they were added.</summary>
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Setting it keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            Touch();
            position = worldPosition;
            rotation = worldRotation;
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Here this is a plain field, so turning it on or off runs no callbacks. In Unity,
        /// Behaviour.enabled is a property, and setting it on a MonoBehaviour calls OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        /// <summary>Calls the method by name after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal long resumeFrame;
        internal double resumeTime;
        internal bool realtime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, whereas Unity's HeaderAttribute keeps it in a public
        /// header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspectorAttribute : Attribute { }
}
