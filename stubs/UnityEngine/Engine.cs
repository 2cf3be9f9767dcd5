// Stand-in for the Unity player loop. The host calls Engine.RunFrame once per frame:
// Start (before a component's first Update), Update, coroutines, LateUpdate, then pending destroys;
// after Application.Quit the frame ends with the quit sequence.
// Lifecycle methods are found by name, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> gObjects = new List<GameObject>();
        static readonly HashSet<Component> gAwaken = new HashSet<Component>();
        static readonly HashSet<Component> gStarted = new HashSet<Component>();
        static readonly List<Object> gPendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> gMethods = new Dictionary<(Type, string, int), MethodInfo>();

        public static float frameStep = 1.0f / 60.0f;

        // a script's exception is logged and the frame goes on, as in Unity; tests set this to see it thrown
        public static bool rethrow = false;

        // one frame of the player loop
        public static void RunFrame()
        {
            // No FixedUpdate or OnGUI is ever called and no physics step runs, unlike Unity's
            // player loop.
            Time.beginFrame(frameStep);

            foreach (Behaviour kBehaviour in liveBehaviours())
            {
                if (gStarted.Contains(kBehaviour) || isLive(kBehaviour) == false) { continue; }
                gStarted.Add(kBehaviour);
                call(kBehaviour, "Start");
            }
            foreach (Behaviour kBehaviour in liveBehaviours()) { if (gStarted.Contains(kBehaviour) && isLive(kBehaviour)) { call(kBehaviour, "Update"); } }
            foreach (Behaviour kBehaviour in liveBehaviours())
            {
                if (kBehaviour is MonoBehaviour kMono && kMono.gameObject.activeInHierarchy) { guard(kMono.stepCoroutines); }
            }
            foreach (Behaviour kBehaviour in liveBehaviours()) { if (gStarted.Contains(kBehaviour) && isLive(kBehaviour)) { call(kBehaviour, "LateUpdate"); } }

            flushDestroy();
            Input.endFrame();
            if (Application.isQuitRequested) { Quit(); }
        }

        // OnApplicationQuit, then every object is destroyed
        public static void Quit()
        {
            foreach (Component kComponent in allComponents()) { call(kComponent, "OnApplicationQuit"); }
            foreach (GameObject kObject in gObjects.ToArray()) { destroy(kObject); }
            flushDestroy();
        }

        // destroys every object and forgets all state (a fresh process)
        public static void Reset()
        {
            // objects made while others are destroyed go too
            for (int i = 0; i < 10 && gObjects.Count > 0; ++i)
            {
                foreach (GameObject kObject in gObjects.ToArray()) { destroy(kObject); }
                flushDestroy();
            }
            gAwaken.Clear();
            gStarted.Clear();
            Time.reset();
            Input.endFrame();
            Resources.reset();
            Application.isQuitRequested = false;
        }

        // the active objects of the scene, in creation order
        public static IEnumerable<GameObject> liveObjects { get { return gObjects.Where(_object => _object.activeInHierarchy).ToArray(); } }

        //-------------------------------------------------------------------
        static IEnumerable<Component> allComponents()
        {
            return gObjects.ToArray().SelectMany(_object => _object.components).Where(_component => gAwaken.Contains(_component)).ToArray();
        }

        static IEnumerable<Behaviour> liveBehaviours()
        {
            return gObjects.ToArray().Where(_object => _object.activeInHierarchy).SelectMany(_object => _object.components).OfType<Behaviour>().ToArray();
        }

        static bool isLive(Behaviour _behaviour)
        {
            return _behaviour.vDestroyed == false && _behaviour.enabled && _behaviour.gameObject.activeInHierarchy && gAwaken.Contains(_behaviour);
        }

        internal static bool isAwake(Component _component) { return gAwaken.Contains(_component); }

        internal static IEnumerable<GameObject> tree(GameObject _root)
        {
            yield return _root;
            foreach (Transform kChild in _root.transform.vChildren.ToArray())
            {
                foreach (GameObject kObject in tree(kChild.gameObject)) { yield return kObject; }
            }
        }

        // Awake, then OnEnable when enabled
        internal static void awake(Component _component)
        {
            if (gAwaken.Contains(_component) || _component.vDestroyed) { return; }
            gAwaken.Add(_component);
            call(_component, "Awake");
            if (_component is Behaviour kBehaviour && kBehaviour.enabled && kBehaviour.gameObject.activeInHierarchy) { call(_component, "OnEnable"); }
        }

        // after SetActive or a parent change: wake, enable or disable the subtree
        internal static void activeChanged(GameObject _object, bool _wasActive)
        {
            bool kNow = _object.activeInHierarchy;
            if (kNow == _wasActive) { return; }
            foreach (GameObject kObject in tree(_object).ToArray())
            {
                if (kObject != _object && kObject.activeSelf == false) { continue; }
                foreach (Component kComponent in kObject.components)
                {
                    if (kNow)
                    {
                        if (gAwaken.Contains(kComponent) == false) { awake(kComponent); }
                        else if (kComponent is Behaviour kBehaviour && kBehaviour.enabled) { call(kComponent, "OnEnable"); }
                    }
                    else if (gAwaken.Contains(kComponent))
                    {
                        if (kComponent is MonoBehaviour kMono) { kMono.StopAllCoroutines(); }
                        if (kComponent is Behaviour kBehaviour && kBehaviour.enabled) { call(kComponent, "OnDisable"); }
                    }
                }
            }
        }

        internal static void destroy(Object _object)
        {
            if (ReferenceEquals(_object, null) || _object.vDestroyed || gPendingDestroy.Contains(_object)) { return; }
            gPendingDestroy.Add(_object);
        }

        static void flushDestroy()
        {
            while (gPendingDestroy.Count > 0)
            {
                Object kObject = gPendingDestroy[0];
                gPendingDestroy.RemoveAt(0);
                if (kObject is GameObject kGameObject) { destroyNow(kGameObject); }
                else if (kObject is Component kComponent) { destroyNow(kComponent); }
                else { kObject.vDestroyed = true; }
            }
        }

        static void destroyNow(GameObject _object)
        {
            if (_object.vDestroyed) { return; }
            foreach (GameObject kObject in tree(_object).Reverse().ToArray())
            {
                foreach (Component kComponent in kObject.components.Reverse())
                {
                    if (kComponent is Transform) { continue; }
                    destroyNow(kComponent);
                }
                kObject.vDestroyed = true;
                kObject.transform.vDestroyed = true;
                gObjects.Remove(kObject);
            }
            _object.transform.parent?.vChildren.Remove(_object.transform);
        }

        static void destroyNow(Component _component)
        {
            if (_component.vDestroyed) { return; }
            bool kAwake = gAwaken.Contains(_component);
            if (kAwake && _component is Behaviour kBehaviour && kBehaviour.enabled && kBehaviour.gameObject.activeInHierarchy) { call(_component, "OnDisable"); }
            if (_component is MonoBehaviour kMono) { kMono.StopAllCoroutines(); }
            if (kAwake) { call(_component, "OnDestroy"); }
            _component.vDestroyed = true;
            _component.gameObject.vComponents.Remove(_component);
            gAwaken.Remove(_component);
            gStarted.Remove(_component);
        }

        //-------------------------------------------------------------------
        internal static MethodInfo findMethod(Type _type, string _name, int _parameters)
        {
            var kKey = (_type, _name, _parameters);
            if (gMethods.TryGetValue(kKey, out MethodInfo kMethod)) { return kMethod; }
            for (Type kType = _type; kType != null && kMethod == null; kType = kType.BaseType)
            {
                kMethod = kType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(_method => _method.Name == _name && _method.GetParameters().Length == _parameters);
            }
            gMethods[kKey] = kMethod;
            return kMethod;
        }

        internal static void call(Component _component, string _name, params object[] _args)
        {
            MethodInfo kMethod = findMethod(_component.GetType(), _name, _args.Length);
            if (kMethod == null) { return; }
            guard(() => kMethod.Invoke(_component, BindingFlags.DoNotWrapExceptions, null, _args, null));
        }

        internal static void guard(Action _action)
        {
            try
            {
                _action();
            }
            catch (Exception kError) when (rethrow == false)
            {
                Debug.LogException(kError);
            }
        }
    }
}
