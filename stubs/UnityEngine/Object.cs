// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine owns.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of engine objects; a destroyed object compares equal to null.</summary>
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public Object() { Engine.objects.Add(this); }

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !Dead(o); }

        /// <summary>Reference equality, so collections keep working after a destroy (== is the null-aware test).</summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Destroys at the end of the current frame (or of the next frame run).</summary>
        public static void Destroy(Object obj) { if (obj) Engine.QueueDestroy(obj); }

        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

        /// <summary>
        /// Does nothing in this stub; in Unity the object is kept when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) { return Clone(original, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only GameObjects can be cloned here: any other Object fails this cast, unlike Unity,
            // which also clones a component (together with its GameObject) or an asset.
            var source = (GameObject)original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.localRotation = rotation ?? source.transform.rotation;
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            Engine.Refresh(Engine.Subtree(root), null);
            return root;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            Transform t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            t.Link(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children.ToArray()) CopyTree(child.gameObject, t, map);
            return go;
        }

        /// <summary>Copies every field below the engine's base types, remapping references into the clone.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); !Engine.IsEngineBase(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Engine.Flags)) f.SetValue(to, Remap(f.GetValue(from), map));
            }
            if (from is Behaviour b) ((Behaviour)to).on = b.on;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out Object m) ? m : value;
        }
    }
}
