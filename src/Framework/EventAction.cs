/*
 * Wraps a call with its threading kind and an optional follow-up event. The constructor is
 * private, so instances come only from the factory methods. update runs a System.Action and then
 * queues the follow-up through EventActionMgr.eventPush.
 */
using System.Collections;

// A deferred call: run on the main loop, in the background, or as a coroutine followed by another event.
public class EventAction
{
    /// <summary>
    /// Holds a coroutine so it can sit in the untyped action field and be told apart from a plain
    /// System.Action.
    /// </summary>
    public class ActionCoroutine
    {
        private readonly IEnumerator vCoroutine;

        public ActionCoroutine(IEnumerator _coroutine)
        {
            vCoroutine = _coroutine;
        }

        public IEnumerator p_Coroutine
        {
            get { return vCoroutine; }
        }
    }

    private readonly define.Threading vThreading;
    private readonly object vAction;
    private readonly EventAction vNext;

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 선언 부분.

    //-------------------------------------------------------------------
    private EventAction(define.Threading _threading, object _action, EventAction _next)
    {
        vThreading = _threading;
        vAction = _action;
        vNext = _next;
    }

    //-------------------------------------------------------------------
    public static EventAction createWithNone(System.Action _action)
    {
        // It has no follow-up, so update runs the action and queues nothing after it.
        return new EventAction(define.Threading.main, _action, null);
    }

    //-------------------------------------------------------------------
    public static EventAction createCoroutine(IEnumerator _coroutine, EventAction _next)
    {
        // The coroutine is only stored here; update does not step it.
        return new EventAction(define.Threading.coroutine, new ActionCoroutine(_coroutine), _next);
    }

    //-------------------------------------------------------------------
    public define.Threading p_Threading
    {
        get { return vThreading; }
    }

    //-------------------------------------------------------------------
    public object p_Action
    {
        get { return vAction; }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 처리 부분.

    //-------------------------------------------------------------------
    // runs the call; a finished coroutine hands on to its follow-up event
    public void update()
    {
        // Only a System.Action runs here. Any other action object, an ActionCoroutine included, is
        // passed over, and vNext is queued either way.
        System.Action kAction = vAction as System.Action;
        if (kAction != null)
        {
            kAction();
        }
        if (vNext != null)
        {
            EventActionMgr.eventPush(vNext);
        }
    }
}
