// Stand-in for Unity's object model (Object, GameObject, Component, Transform, Behaviour, MonoBehaviour), written
// from how the game's scripts call it. Not Unity: a plain replacement so that the scripts run without the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName;

        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives the name alone; Unity appends the type, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Host.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Prefabs.Clone(ToGameObject(original));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject go = Prefabs.Clone(ToGameObject(original), position, rotation);
            return (T)(Object)go;
        }

        /// <summary>
        /// Instantiating a component throws here; Unity clones its GameObject and returns the
        /// matching component of the copy.
        /// </summary>
        static GameObject ToGameObject(Object o) =>
            o as GameObject ?? throw new ArgumentException("Only GameObjects can be instantiated here");
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isAsset;
        internal bool keptOnLoad;
        string tagName = "Untagged";

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            var t = new Transform();
            t.Attach(this);
            components.Add(t);
            if (register) Host.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here; Unity throws a UnityException for a tag not defined in the
        /// project.
        /// </summary>
        public string tag { get => tagName; set => tagName = value; }
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy =>
            !destroyed && !isAsset && activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Host.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Host.Refresh(this);
            return c;
        }

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.AllObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>Calls the named method on every behaviour of this object, with the value where it takes one.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is Behaviour b && !b.destroyed) Host.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        GameObject owner;
        internal void Attach(GameObject go) => owner = go;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.position + parentT.rotation * Vector3.Scale(parentT.LossyScale, localPos);
            set
            {
                if (parentT == null) { localPos = value; return; }
                Vector3 p = Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
                Vector3 s = parentT.LossyScale;
                localPos = new Vector3(Div(p.x, s.x), Div(p.y, s.y), Div(p.z, s.z));
            }
        }

        static float Div(float a, float b) => Math.Abs(b) < 1e-6f ? 0f : a / b;

        Vector3 LossyScale => parentT == null ? localScl : Vector3.Scale(parentT.LossyScale, localScl);

        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        /// <summary>Setting a zero vector leaves the rotation as it is.</summary>
        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set { if (value.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(value); }
        }

        public void Rotate(Vector3 eulers) => localRot = localRot * Quaternion.Euler(eulers);

        public Transform parent { get => parentT; set => SetParent(value); }

        public Transform root => parentT == null ? this : parentT.root;

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            if (newParent == parentT) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentT != null) parentT.children.Remove(this);
            else Host.roots.Remove(gameObject);
            parentT = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                gameObject.isAsset = newParent.gameObject.isAsset;
            }
            else if (!gameObject.isAsset) Host.roots.Add(gameObject);
            position = pos;
            rotation = rot;
            Host.Refresh(gameObject);
        }

        /// <summary>Finds a descendant by a "a/b/c" path of child names, inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in cur.children)
                    if (c.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }
    }

    /// <summary>
    /// Adds nothing to Transform here, unlike Unity's, which carries rect, anchors and pivot.
    /// </summary>
    public class RectTransform : Transform { }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        internal bool awoken, enableCalled, started;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (gameObject != null) Host.Refresh(gameObject);
            }
        }

        public bool isActiveAndEnabled => enabledFlag && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) =>
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.time + time });

        public void CancelInvoke(string methodName) =>
            Host.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            Host.Step(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int steppedFrame;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
