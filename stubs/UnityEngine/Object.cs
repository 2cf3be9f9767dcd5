// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). Plain: just enough for the game's scripts to run in a .NET process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool vDestroyed = false;

        public virtual string name { get; set; }

        public override string ToString() { return name; }

        // a destroyed object compares equal to null, as in Unity
        static bool isNull(Object _object) { return ReferenceEquals(_object, null) || _object.vDestroyed; }

        public static bool operator ==(Object _a, Object _b)
        {
            bool kANull = isNull(_a), kBNull = isNull(_b);
            if (kANull || kBNull) { return kANull && kBNull; }
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }

        public static implicit operator bool(Object _object) { return !isNull(_object); }

        public static void Destroy(Object _object) { Engine.destroy(_object); }

        /// <summary>
        /// Does nothing here, unlike Unity, which keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object _object) { }

        public static T Instantiate<T>(T _original) where T : Object { return (T)Instantiate((Object)_original); }

        public static Object Instantiate(Object _original)
        {
            GameObject kPrefab = _original as GameObject;
            if (kPrefab == null && _original is Component kComponent) { kPrefab = kComponent.gameObject; }
            // Unity can copy any object; this stub throws ArgumentException for anything that is
            // not a prefab placeholder or a component on one.
            if (kPrefab == null || kPrefab.vPrefab == null) { throw new ArgumentException("only prefab placeholders can be instantiated: " + _original); }

            GameObject kObject = kPrefab.vPrefab.build();
            if (_original is Component) { return kObject.GetComponent(_original.GetType()); }
            return kObject;
        }
    }

    //-------------------------------------------------------------------
    public sealed class GameObject : Object
    {
        internal readonly List<Component> vComponents = new List<Component>();
        internal bool vActiveSelf = true;
        internal Prefab vPrefab = null;     // set on a prefab placeholder loaded by Resources
        Transform vTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string _name) : this(_name, true) { }

        internal GameObject(string _name, bool _inScene)
        {
            name = _name;
            vTransform = new Transform();
            vTransform.vGameObject = this;
            vComponents.Add(vTransform);
            if (_inScene) { Engine.gObjects.Add(this); }
        }

        public Transform transform { get { return vTransform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return vActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (vDestroyed || vPrefab != null || vActiveSelf == false) { return false; }
                Transform kParent = vTransform.parent;
                return kParent == null || kParent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool _value)
        {
            if (vActiveSelf == _value) { return; }
            bool kWas = activeInHierarchy;
            vActiveSelf = _value;
            Engine.activeChanged(this, kWas);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type _type)
        {
            Component kComponent = addComponent(_type);
            if (activeInHierarchy) { Engine.awake(kComponent); }
            return kComponent;
        }

        internal Component addComponent(Type _type)
        {
            if (_type == typeof(Transform)) { return vTransform; }
            Component kComponent = (Component)Activator.CreateInstance(_type, true);
            kComponent.vGameObject = this;
            vComponents.Add(kComponent);
            return kComponent;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type _type)
        {
            foreach (Component kComponent in vComponents)
            {
                if (kComponent.vDestroyed == false && _type.IsInstanceOfType(kComponent)) { return kComponent; }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> kList = new List<T>();
            foreach (Component kComponent in vComponents)
            {
                if (kComponent.vDestroyed == false && kComponent is T kValue) { kList.Add(kValue); }
            }
            return kList.ToArray();
        }

        /// <summary>
        /// Inactive children are included, and so is this object when inactive, unlike Unity's
        /// default, which leaves out inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> kList = new List<T>();
            foreach (GameObject kObject in Engine.tree(this)) { kList.AddRange(kObject.GetComponents<T>()); }
            return kList.ToArray();
        }

        internal IEnumerable<Component> components { get { return vComponents.ToArray(); } }
    }

    //-------------------------------------------------------------------
    public class Component : Object
    {
        internal GameObject vGameObject;

        public GameObject gameObject { get { return vGameObject; } }

        public Transform transform { get { return vGameObject.transform; } }

        public override string name { get { return vGameObject != null ? vGameObject.name : base.name; } set { if (vGameObject != null) { vGameObject.name = value; } else { base.name = value; } } }

        public T GetComponent<T>() { return vGameObject.GetComponent<T>(); }

        public Component GetComponent(Type _type) { return vGameObject.GetComponent(_type); }

        public T[] GetComponents<T>() { return vGameObject.GetComponents<T>(); }

        public T[] GetComponentsInChildren<T>() { return vGameObject.GetComponentsInChildren<T>(); }
    }

    //-------------------------------------------------------------------
    public class Behaviour : Component
    {
        bool vEnabled = true;

        public bool enabled
        {
            get { return vEnabled; }
            set
            {
                if (vEnabled == value) { return; }
                vEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && Engine.isAwake(this))
                {
                    Engine.call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled { get { return vEnabled && gameObject.activeInHierarchy; } }
    }

    //-------------------------------------------------------------------
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> vCoroutines = new List<Coroutine>();

        /// <summary>
        /// Starts even when the object is inactive, unlike Unity, which refuses to start a
        /// coroutine on an inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            Coroutine kCoroutine = new Coroutine(_routine, null);
            vCoroutines.Add(kCoroutine);
            kCoroutine.step();
            return kCoroutine;
        }

        public Coroutine StartCoroutine(string _methodName)
        {
            MethodInfo kMethod = Engine.findMethod(GetType(), _methodName, 0);
            Coroutine kCoroutine = new Coroutine((IEnumerator)kMethod.Invoke(this, null), _methodName);
            vCoroutines.Add(kCoroutine);
            kCoroutine.step();
            return kCoroutine;
        }

        public void StopCoroutine(string _methodName)
        {
            foreach (Coroutine kCoroutine in vCoroutines.ToArray())
            {
                if (kCoroutine.vName == _methodName) { kCoroutine.vDone = true; vCoroutines.Remove(kCoroutine); }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine kCoroutine in vCoroutines) { kCoroutine.vDone = true; }
            vCoroutines.Clear();
        }

        internal void stepCoroutines()
        {
            foreach (Coroutine kCoroutine in vCoroutines.ToArray())
            {
                if (kCoroutine.vDone == false && kCoroutine.isWaiting() == false) { kCoroutine.step(); }
                if (kCoroutine.vDone) { vCoroutines.Remove(kCoroutine); }
            }
        }
    }

    //-------------------------------------------------------------------
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float vSeconds;
        public WaitForSeconds(float _seconds) { vSeconds = _seconds; }
    }

    // A running coroutine: stepped once per frame after Update.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly string vName;
        internal bool vDone = false;
        readonly Stack<IEnumerator> vStack = new Stack<IEnumerator>();
        Coroutine vWaitFor = null;
        float vWaitTime = 0f;

        internal Coroutine(IEnumerator _routine, string _name)
        {
            vName = _name;
            vStack.Push(_routine);
        }

        internal bool isWaiting()
        {
            if (vWaitFor != null && vWaitFor.vDone == false) { return true; }
            if (vWaitTime > 0f) { vWaitTime -= Time.deltaTime; return vWaitTime > 0f; }
            return false;
        }

        internal void step()
        {
            vWaitFor = null;
            while (vStack.Count > 0)
            {
                IEnumerator kTop = vStack.Peek();
                if (kTop.MoveNext() == false)
                {
                    vStack.Pop();
                    continue;
                }
                object kYield = kTop.Current;
                if (kYield is IEnumerator kNested) { vStack.Push(kNested); continue; }
                if (kYield is Coroutine kOther) { vWaitFor = kOther; }
                else if (kYield is WaitForSeconds kWait) { vWaitTime = kWait.vSeconds; }
                return;
            }
            vDone = true;
        }
    }

    //-------------------------------------------------------------------
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
