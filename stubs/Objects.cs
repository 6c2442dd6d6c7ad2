// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour and RequireComponent. Objects live in the loaded scene (Engine);
// a destroyed object compares equal to null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool IsDead => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.IsDead, bn = b is null || b.IsDead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o == null);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsDead;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a template object with its children and components, named
        /// "&lt;name&gt;(Clone)". A template stands for a prefab asset: it waits inactive in the
        /// scene, and its copy is made active. References inside the copied tree point to the copies.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.building++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
                foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            }
            finally { Engine.building--; }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The copy is made active whatever the template's own state, whereas Unity's
            // Instantiate keeps the original's active state, so an inactive original gives an
            // inactive clone there.
            copy.activeSelf = true;
            Engine.Wake(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parentTransform = parent;
            parent?.children.Add(go.transform);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components)
                if (!(c is Transform)) { var k = c.CopyFor(go); go.components.Add(k); map[c] = k; }
            foreach (var child in source.transform.children.ToList()) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only fields declared in types outside this assembly are remapped, and only single
            // Object references and Object arrays; references held in lists or other collections
            // keep pointing at the template's objects, whereas Unity also remaps references inside
            // serialized lists.
            for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out var m)) f.SetValue(c, m);
                    else if (value is Object[] arr && arr.Any(e => e is not null && map.ContainsKey(e)))
                    {
                        var copy = (Object[])arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] is not null && map.TryGetValue(copy[i], out var e)) copy[i] = e;
                        f.SetValue(c, copy);
                    }
                }
        }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj) => Destroy(obj, 0);

        /// <summary>Removes the object at the end of the first frame at least t seconds (scaled) later.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            Engine.destroys.Add((obj, Time.timeDouble + t));
        }

        /// <summary>The first component of type T on an active object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.objects.ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t) return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parentTransform is null || transform.parentTransform.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Engine.Wake(this);
            else Engine.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (var c in components) if (c is T t) return t;
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found) where T : Component
        {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, found);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component, first adding what its RequireComponent attributes ask for.</summary>
        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(c => r.type.IsInstanceOfType(c))) AddComponent(r.type);
            var comp = (Component)Activator.CreateInstance(type);
            comp.gameObject = this;
            components.Add(comp);
            Engine.Wake(this);
            return comp;
        }

        /// <summary>
        /// The whole name must match: a name containing '/' is not read as a path through the
        /// hierarchy, as Unity reads it.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        /// <summary>
        /// A tag that no active object carries gives null, even when the tag was never defined,
        /// whereas Unity throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        /// <summary>Calls the named method on every behaviour of this object that has it.</summary>
        public void SendMessage(string methodName)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool IsDead => destroyed || gameObject is null || gameObject.destroyed;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>A copy of this component for a cloned object, with the engine's run state reset.</summary>
        internal virtual Component CopyFor(GameObject go)
        {
            // MemberwiseClone copies every field, private and unserialized ones included, and the
            // copy shares lists and other reference values with the template; Unity's Instantiate
            // copies only serialized fields and gives list fields their own copies.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = go;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Quaternion local = Quaternion.identity;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get => local; set => local = value.normalized; }
        public Transform parent => parentTransform;

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? local : parentTransform.rotation * local;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value.normalized;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
        public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        /// <summary>Moves this object under another, keeping where it is in the world.</summary>
        public void SetParent(Transform newParent)
        {
            var p = position; var r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = p; rotation = r;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && !IsDead && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component CopyFor(GameObject go)
        {
            var copy = (MonoBehaviour)base.CopyFor(go);
            copy.awoken = copy.started = false;
            return copy;
        }

        /// <summary>Runs the routine up to its first yield now, then once per frame as its yields allow.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        /// <summary>Stops the running coroutine driven by this very enumerator, if there is one.</summary>
        public void StopCoroutine(IEnumerator routine) =>
            Engine.coroutines.RemoveAll(c => c.owner == this && ReferenceEquals(c.routine, routine));

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.timeDouble + time, rate = repeatRate });

        public void CancelInvoke(string methodName) =>
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
