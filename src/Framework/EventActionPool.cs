using System.Collections.Concurrent;

// The queue of main-loop and background events, run by EventActionMgr each LateUpdate.
public class EventActionPool
{
    private ConcurrentQueue<EventAction> vEvents = new ConcurrentQueue<EventAction>();

    //-------------------------------------------------------------------
    public void push(EventAction _event)
    {
        vEvents.Enqueue(_event);
    }

    //-------------------------------------------------------------------
    // runs the events queued before this call; those they queue run next time
    public void eventActionPoolUpdate()
    {
        int kCount = vEvents.Count;
        EventAction kEvent;
        while (kCount-- > 0 && vEvents.TryDequeue(out kEvent))
        {
            kEvent.update();
        }
    }

    //-------------------------------------------------------------------
    public void destroy()
    {
        vEvents = new ConcurrentQueue<EventAction>();
    }
}
