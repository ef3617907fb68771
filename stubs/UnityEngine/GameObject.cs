// Stand-in for the Unity engine (UnityEngine): GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>A scene object: a Transform plus components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        /// <summary>Adds a component; it wakes now when the object is active, else once it becomes active.</summary>
        public T AddComponent<T>() where T : Component
        {
            var c = (Component)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            Engine.FillEmpty(c);
            if (activeInHierarchy) Engine.Wake(c);
            return (T)(object)c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T found && !c.destroyed) return found;
            return default(T);
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        /// <summary>This object first, then its children depth first; active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SetActive(bool value) { Engine.ChangeActive(this, () => active = value); }

        public void SetActiveRecursively(bool state)
        {
            Engine.ChangeActive(this, () => { foreach (GameObject g in Engine.Subtree(this)) g.active = state; });
        }

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, true, options); }

        /// <summary>
        /// Any tag string is accepted here, and an unknown one gives null; Unity throws for a tag
        /// that is not defined in its tag manager.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Engine.objects.OfType<GameObject>().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
    }
}
