// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Something attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

        internal virtual bool IsOn { get { return true; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
    }

    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        internal bool on = true;

        internal override bool IsOn { get { return on; } }

        /// <summary>Toggling calls OnEnable/OnDisable once the component is awake and active.</summary>
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (!awoken || destroyed || !go.activeInHierarchy) return;
                if (value) Engine.Wake(this);
                else Engine.Sleep(this);
            }
        }
    }

    /// <summary>Base of every script.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }
}
