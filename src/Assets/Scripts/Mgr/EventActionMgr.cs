/*
 * Routes EventAction objects to one of two places: an EventActionPool that is ticked once per
 * LateUpdate, or a list of coroutine events that one long-running coroutine steps once per frame.
 * Awake calls init, which builds the pool and starts that coroutine. The static eventPush is the
 * entry point and picks the route from each event's p_Threading value. A coroutine event stays in
 * the list until its enumerator's MoveNext returns false; its update is then called and it is
 * removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventActionMgr : SingletonObject<EventActionMgr>, IUnityBehaviour
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 변수 선언부.

    private EventActionPool vEventActionPool = null;

    /// <summary>
    /// Coroutine-threaded events that have not yet finished. pushCoroutineEvent fills this list,
    /// and only updateCoroutineEvent takes entries out of it.
    /// </summary>
    private sg.Vector<EventAction> vCoroutineEventContain = new sg.Vector<EventAction>();

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 선언 부분.

    //-------------------------------------------------------------------
    public EventActionMgr()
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
    }

    //-------------------------------------------------------------------
    public virtual void Start()
    {
    }

    //-------------------------------------------------------------------
    public virtual void Update()
    {
    }

    //-------------------------------------------------------------------
    public virtual void LateUpdate()
    {
        // Ticks the pool after every Update of the frame; eventActionUpdate does nothing once the
        // pool reference is null.
        eventActionUpdate();
    }

    //-------------------------------------------------------------------
    public virtual void OnEnable()
    {
    }

    //-------------------------------------------------------------------
    public virtual void OnDisable()
    {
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

    //-------------------------------------------------------------------
    private void init()
    {
        initEventAction();
        initCoroutineEvent();
    }

    //-------------------------------------------------------------------
    private void destroy()
    {
        destroyEventAction();
        clearCoroutineEvent();
    }

    //-------------------------------------------------------------------
    private void eventActionUpdate()
    {
        if (vEventActionPool != null)
        {
            vEventActionPool.eventActionPoolUpdate();
        }
    }

    //-------------------------------------------------------------------
    private void initEventAction()
    {
        vEventActionPool = new EventActionPool();
    }

    //-------------------------------------------------------------------
    private void destroyEventAction()
    {
        vEventActionPool.destroy();
        vEventActionPool = null;
    }

    //-------------------------------------------------------------------
    public static void eventPush(EventAction _Event)
    {
        // Goes through EventActionMgr.instance, so it relies on Awake having created the pool.
        // main and background go to the same pool. A p_Threading value that matches no case is
        // stored nowhere.
        switch (_Event.p_Threading)
        {
            case define.Threading.main:
            case define.Threading.background:
                {
                    EventActionMgr.instance.vEventActionPool.push(_Event);
                }
                break;
            case define.Threading.coroutine:
                EventActionMgr.instance.pushCoroutineEvent(_Event);
                break;
        }
    }

    //-------------------------------------------------------------------
    private void initCoroutineEvent()
    {
        // Empties the list before the coroutine starts. The coroutine is started by its string
        // name, which must match updateCoroutineEvent exactly; this pairs with the string-based
        // StopCoroutine in clearCoroutineEvent.
        vCoroutineEventContain.allRemove();
        StartCoroutine("updateCoroutineEvent");
    }

    //-------------------------------------------------------------------
    private void pushCoroutineEvent(EventAction _Event)
    {
        vCoroutineEventContain.push(_Event);
    }

    //-------------------------------------------------------------------
    private void clearCoroutineEvent()
    {
        StopCoroutine("updateCoroutineEvent");
    }

    //-------------------------------------------------------------------
    private IEnumerator updateCoroutineEvent()
    {
        // Finished events are gathered here and removed after the scan, so the main list is not
        // shrunk while it is being indexed. The list is created once and reused every frame.
        sg.Vector<EventAction> kRemoveContain = new sg.Vector<EventAction>();

        while (true)
        {
            for (int i = 0; i < vCoroutineEventContain.count; ++i)
            {
                EventAction kEvent = vCoroutineEventContain.get(i);
                // The cast expects every coroutine event's p_Action to be an
                // EventAction.ActionCoroutine.
                EventAction.ActionCoroutine kActionCoroutine = kEvent.p_Action as EventAction.ActionCoroutine;

                // Advances each enumerator by one step per frame; false means it has run to its
                // end.
                bool kRet = kActionCoroutine.p_Coroutine.MoveNext();
                if (kRet == false)
                {
                    kRemoveContain.push(kEvent);
                }
            }

            // Drains the finished events. For example, if two of five enumerators end this frame,
            // both have update called and are removed, leaving three for the next frame. frontPop
            // empties kRemoveContain here, so it is empty again for the next scan.
            EventAction kEventAction = kRemoveContain.frontPop();
            while (kEventAction != null)
            {
                kEventAction.update();

                vCoroutineEventContain.remove(kEventAction);

                kEventAction = kRemoveContain.frontPop();
            }

            // Resumes on the next frame, so the scan runs once per frame until the coroutine is
            // stopped.
            yield return null;
        }
    }
}
