/*
 * Recycles instances of ClassObject subclasses through one Queue per category, where a category is
 * an ID assigned to a runtime type's simple name. Dispose on a ClassObject hands the object to
 * push, which only parks it in vPushClassObjects. LateUpdate then files each parked object into
 * its category's queue, so a returned object can be popped only from the next LateUpdate on.
 * pop<T> takes an object from the queue, or constructs a new one through Activator when the queue
 * is empty. Awake registers a fixed set of types, each starting with one pre-built instance, and
 * the pushClassObject coroutine can fill every queue up to its max count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ClassObjectPool : SingletonObject<ClassObjectPool>
{
    /// <summary>
    /// Base type for pooled objects. The constructor looks up the category of the runtime type, so
    /// each subclass gets its own category rather than the base class's.
    /// </summary>
    public class ClassObject : global::Identity, global::IDisposable
    {
        /// <summary>
        /// Shared by all instances; maps a simple type name to a category ID. The key is Name
        /// without the namespace, so two types with the same simple name share one ID.
        /// </summary>
        private static sg.Map<string, ulong> gCategories = new sg.Map<string, ulong>();

        private ulong vCategoryID;

        public ClassObject()
        {
            vCategoryID = findCategory(GetType().Name);
        }

        public ulong categoryID
        {
            get { return vCategoryID; }
        }

        public virtual void Dispose()
        {
            // Returns the object to the pool and releases nothing. A caller must stop using the
            // object after Dispose, because a later pop can hand it out again.
            ClassObjectPool.instance.push(this);
        }

        public static ulong findCategory(string _key)
        {
            // The first lookup of a name stores the value of global::sIdentity.identity for it.
            // Every later lookup of that name returns the stored value.
            if (gCategories.isExist(_key) == false)
            {
                gCategories.push(_key, global::sIdentity.identity);
            }
            return gCategories.get(_key);
        }

        public static ulong findCategory<T>() where T : ClassObject
        {
            return findCategory(typeof(T).Name);
        }
    }


    /// <summary>
    /// Holds the idle objects of one type. vMaxCount only limits the prefill done by push();
    /// push(ClassObject) and pop do not check it.
    /// </summary>
    public class Queue
    {
        private Type vCreateType;
        private int vMaxCount;

        private sg.Queue<ClassObject> vQueue;

        public Queue(Type _type, int _maxCount)
        {
            vQueue = new sg.Queue<ClassObject>(_maxCount * 2);
            vMaxCount = _maxCount;

            vCreateType = _type;
        }

        private void init()
        {
        }

        private void destroy()
        {
        }

        public void push(ClassObject _obj)
        {
            vQueue.push(_obj);
        }

        public ClassObject pop()
        {
            // An empty queue does not fail: pop falls back to constructing a fresh instance of
            // vCreateType.
            ClassObject kObject = vQueue.frontPop();
            if (kObject == null)
            {
                kObject = create();
            }
            return kObject;
        }

        /// <summary>
        /// Adds one newly constructed object and reports whether the queue is now full. With
        /// vMaxCount 100: at 99 it adds one and returns true; at 100 or more it adds nothing and
        /// returns true; below 99 it adds one and returns false.
        /// </summary>
        public bool push()
        {
            if (vQueue.count >= vMaxCount)
            {
                return true;
            }
            vQueue.push(create());
            return vQueue.count >= vMaxCount;
        }

        private ClassObject create()
        {
            // vCreateType needs a public parameterless constructor for Activator.CreateInstance to
            // build it.
            return ClassObjectPool.create<ClassObject>(vCreateType);
        }
    }

    /// <summary>
    /// Category ID to the queue for that category.
    /// </summary>
    private sg.Map<ulong, ClassObjectPool.Queue> vClassObjects = new sg.Map<ulong, ClassObjectPool.Queue>(100);
    /// <summary>
    /// Objects handed back through Dispose. They wait here until LateUpdate or updateClassObject
    /// files them into their queues.
    /// </summary>
    private sg.Queue<ClassObjectPool.ClassObject> vPushClassObjects = new sg.Queue<ClassObjectPool.ClassObject>();

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 선언 부분.

    //-------------------------------------------------------------------
    public ClassObjectPool()
    {
    }

    //-------------------------------------------------------------------
    public virtual void Awake()
    {
        init();
    }

    //-------------------------------------------------------------------
    public virtual void OnDestroy()
    {
        destroy();
    }

    //-------------------------------------------------------------------
    public virtual void LateUpdate()
    {
        // Files every parked object in a single pass each frame.
        ClassObjectPool.ClassObject kClassObject = vPushClassObjects.frontPop();
        while (kClassObject != null)
        {
            register(kClassObject);
            kClassObject = vPushClassObjects.frontPop();
        }
    }

    //-------------------------------------------------------------------
    public override void OnApplicationFocus(bool _FocusStatus)
    {
        base.OnApplicationFocus(_FocusStatus);
    }

    //-------------------------------------------------------------------
    public override void OnApplicationPause(bool _PauseStatus)
    {
        base.OnApplicationPause(_PauseStatus);
    }

    //-------------------------------------------------------------------
    public override void OnApplicationQuit()
    {
        base.OnApplicationQuit();
    }


    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 처리 부분.

    //-------------------------------------------------------------------
    private void init()
    {
        registerClassObject();
    }

    //-------------------------------------------------------------------
    private void destroy()
    {
    }

    //-------------------------------------------------------------------
    public void push(ClassObjectPool.ClassObject _object)
    {
        vPushClassObjects.push(_object);
    }

    //-------------------------------------------------------------------
    public ClassObjectPool.ClassObject pop(string _className)
    {
        // Unlike pop<T>, this returns null when no queue exists for the name and does not create
        // one. The lookup still assigns a category ID to a name seen for the first time.
        ulong kCategory = ClassObjectPool.ClassObject.findCategory(_className);
        ClassObjectPool.Queue kQueue = vClassObjects.get(kCategory);
        if (kQueue == null)
        {
            return null;
        }
        return kQueue.pop();
    }

    //-------------------------------------------------------------------
    public T pop<T>() where T : ClassObjectPool.ClassObject
    {
        ulong kCategory = ClassObjectPool.ClassObject.findCategory<T>();
        ClassObjectPool.Queue kQueue = vClassObjects.get(kCategory);
        if (kQueue == null)
        {
            // A type that was never registered gets a queue on its first pop, with a max count of
            // 100.
            kQueue = new ClassObjectPool.Queue(typeof(T), 100);
            vClassObjects.push(kCategory, kQueue);
        }
        // Returns null when the object taken from the queue is not a T.
        return kQueue.pop() as T;
    }

    //-------------------------------------------------------------------
    public System.Collections.IEnumerator updateClassObject()
    {
        while (true)
        {
            // Does the same draining as LateUpdate but spreads it over frames, filing one object
            // per frame.
            ClassObjectPool.ClassObject kClassObject = vPushClassObjects.frontPop();
            while (kClassObject != null)
            {
                register(kClassObject);
                kClassObject = vPushClassObjects.frontPop();
                yield return null;
            }
            yield return null;
        }
    }

    //-------------------------------------------------------------------
    public System.Collections.IEnumerator pushClassObject()
    {
        // Each frame adds at most one new object to every queue. The loop ends once all queues
        // report full, and ends at once when there are no queues.
        while (true)
        {
            bool kRet = true;
            var kElement = vClassObjects.vContainPtr.GetEnumerator();
            while (kElement.MoveNext())
            {
                bool kFull = kElement.Current.Value.push();
                if (kFull == false)
                {
                    kRet = kFull;
                }
            }
            if (kRet)
            {
                break;
            }
            yield return null;
        }
    }

    //-------------------------------------------------------------------
    private void register(ClassObjectPool.ClassObject _object)
    {
        // A null entry is skipped.
        if (_object == null)
        {
            return;
        }
        ulong kCategory = _object.categoryID;
        ClassObjectPool.Queue kQueue = vClassObjects.get(kCategory);
        if (kQueue == null)
        {
            // The queue's type comes from the object's runtime type, with a max count of 100.
            kQueue = new ClassObjectPool.Queue(_object.GetType(), 100);
            vClassObjects.push(kCategory, kQueue);
        }
        kQueue.push(_object);
    }

    //-------------------------------------------------------------------
    public void register<T>(int _maxCount) where T : ClassObjectPool.ClassObject
    {
        Type kType = typeof(T);
        ulong kCategory = ClassObjectPool.ClassObject.findCategory(kType.Name);
        // A type that is already present keeps its existing queue and max count, so repeated calls
        // are ignored.
        if (vClassObjects.isExist(kCategory))
        {
            return;
        }
        ClassObjectPool.Queue kQueue = new ClassObjectPool.Queue(kType, _maxCount);
        vClassObjects.push(kCategory, kQueue);
        // pop<T> finds the empty queue just made and constructs one instance. register files that
        // instance straight back, so each registered type starts with one idle object.
        register(pop<T>());
    }

    //-------------------------------------------------------------------
    public static T create<T>(string _typeName) where T : ClassObject
    {
        // Passes a null assembly name, which Activator resolves in the executing assembly. Unwrap
        // turns the returned handle into the object.
        return Activator.CreateInstance(null, _typeName).Unwrap() as T;
    }

    //-------------------------------------------------------------------
    public static T create<T>() where T : ClassObject
    {
        return Activator.CreateInstance(typeof(T)) as T;
    }

    //-------------------------------------------------------------------
    public static T create<T>(Type _type) where T : ClassObject
    {
        return Activator.CreateInstance(_type) as T;
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 기타 부분.

    //-------------------------------------------------------------------
    public static void registerClassObject()
    {
        // Every type here is registered with a max count of 100. register<T> skips any type whose
        // category already has a queue.
        ClassObjectPool.instance.register<TouchMgr.TouchRegistry>(100);
        ClassObjectPool.instance.register<TouchMgr.TouchInfo>(100);

        ClassObjectPool.instance.register<ProtocolPool.ProtocolBind>(100);

        ClassObjectPool.instance.register<behavior.doRandomAniamtion>(100);
        ClassObjectPool.instance.register<behavior.doAniamtion>(100);
        ClassObjectPool.instance.register<behavior.doDeath>(100);
        ClassObjectPool.instance.register<behavior.doDamage>(100);
        ClassObjectPool.instance.register<behavior.doReturn>(100);
        ClassObjectPool.instance.register<behavior.doLoadResource>(100);
        ClassObjectPool.instance.register<behavior.UnitBehavior>(100);


        ClassObjectPool.instance.register<behavior.Action10001>(100);
        ClassObjectPool.instance.register<behavior.Action10002>(100);
        ClassObjectPool.instance.register<behavior.Action10003>(100);
        ClassObjectPool.instance.register<behavior.Action10004>(100);
        ClassObjectPool.instance.register<behavior.Action10005>(100);
        ClassObjectPool.instance.register<behavior.Action10006>(100);


        ClassObjectPool.instance.register<Extends.ItemEffect>(100);
        ClassObjectPool.instance.register<behavior.FeverBehavior>(100);
        ClassObjectPool.instance.register<behavior.Action20001>(100);


        ClassObjectPool.instance.register<behavior.EffectBehavior>(100);
        ClassObjectPool.instance.register<behavior.Action30001>(100);
    }
}
