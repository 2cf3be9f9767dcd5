/*
 * Turns Unity touch input into per-finger TouchInfo records and passes touch-in, touch and
 * touch-out events to every registered listener. In each Update, processTouches maps touch phases
 * onto the finger's TouchInfo, which getTouchInfo finds or creates. That TouchInfo raycasts
 * through NGUI's UICamera list to find the object under the finger, and the record is queued.
 * updateRegistry then applies pending registrations and removals. processDelegate drains the
 * queue, stamps frame-wide counts, calls every live listener, and disposes records whose touch
 * ended. TouchInfo and TouchRegistry instances come from the shared ClassObjectPool and are reset
 * by init both on construction and on Dispose.
 */
using UnityEngine;

//====================================================================================
//====================================================================================
public partial class TouchMgr : SingletonObject<TouchMgr>
{
    /// <summary>
    /// Listener entry that pairs an optional target object with an ITouchEvent callback.
    /// processDelegate calls it for every touch whatever its target, so the callback can use
    /// isTargetObject to filter.
    /// </summary>
    public class TouchRegistry : ClassObjectPool.ClassObject
    {
        public GameObject vTarget;
        public ITouchEvent vCaller;

        public TouchRegistry()
        {
            init();
        }

        /// <summary>
        /// Both references are cleared before base.Dispose, so a pooled entry does not carry its
        /// old target or callback into its next use.
        /// </summary>
        public override void Dispose()
        {
            init();

            base.Dispose();
        }

        public virtual void init()
        {
            vTarget = null;
            vCaller = null;
        }

        #region destroy
        public virtual void destroy()
        {
            vTarget = null;
            vCaller = null;
        }
        #endregion

        /// <summary>
        /// Each forwarding method passes this entry along with the touch, so one ITouchEvent
        /// registered several times can tell which registration fired. With no callback set, the
        /// event is simply dropped.
        /// </summary>
        public void onTouchIn(TouchInfo _touchinfo)
        {
            if (null != vCaller)
            {
                vCaller.onTouchIn(this, _touchinfo);
            }
        }

        public void onTouch(TouchInfo _touchinfo)
        {
            if (null != vCaller)
            {
                vCaller.onTouch(this, _touchinfo);
            }
        }

        public void onTouchOut(TouchInfo _touchinfo)
        {
            if (null != vCaller)
            {
                vCaller.onTouchOut(this, _touchinfo);
            }
        }

        /// <summary>
        /// A null target works as a wildcard that matches every touch. Otherwise the touch matches
        /// only when fromObject, the object hit by this finger's latest raycast, is the target
        /// itself.
        /// </summary>
        public bool isTargetObject(TouchInfo _touchinfo)
        {
            if (null == vTarget)
            {
                return true;
            }

            return vTarget == _touchinfo.fromObject;
        }

        /// <summary>
        /// Same wildcard rule as the TouchInfo overload, but compared against an explicit object.
        /// </summary>
        public bool isTargetObject(GameObject _gameObject)
        {
            if (null == vTarget)
            {
                return true;
            }

            return vTarget == _gameObject;
        }
    }

    /// <summary>
    /// State for one finger or mouse button, kept in vTouchContain from its first event until
    /// processDelegate disposes it after a touch-out. The phase flags are only ever set, never
    /// cleared, until init runs, so touchType reports the furthest phase reached.
    /// </summary>
    public class TouchInfo : ClassObjectPool.ClassObject
    {
        /// <summary>
        /// These four counts are frame-wide values copied in by processDelegate: all tracked
        /// touches, then the touches that began, continued and ended in the latest input pass.
        /// </summary>
        public int touchCount = 0;
        public int touchInCount = 0;
        public int touchOutCount = 0;
        public int touchOnCount = 0;

        /// <summary>
        /// getTouchInfo rewrites touchIndex to the record's position in vTouchContain at each
        /// lookup. Both fields stay -1 until the record is placed and assigned a finger.
        /// </summary>
        public int touchIndex = -1;
        public int fingerID = -1;

        public Vector2 currentPosition = Vector2.zero;
        public Vector2 prevPosition = Vector2.zero;

        public bool isTouchOn = false;
        public bool isTouchIn = false;
        public bool isTouchOut = false;

        public GameObject touchInObject = null;     /// 처음 누른 객체
        public GameObject touchOnObject = null;     /// touch상태인 객체
        public GameObject touchOutObject = null;    /// touch out상태인 객체

        public GameObject fromObject = null;        /// 마지막에 누른 객체

        /// <summary>
        /// worldPos receives the screen point as converted by the last camera onRayCast examined.
        /// pickPos receives the hit point of the returned object and keeps its old value when
        /// nothing is hit.
        /// </summary>
        public Vector3 worldPos = Vector3.zero;
        public Vector3 pickPos = Vector3.zero;

        public TouchInfo()
        {
            init();
        }

        public override void Dispose()
        {
            init();

            base.Dispose();
        }

        public virtual void init()
        {
            touchCount = 0;
            touchInCount = 0;
            touchOutCount = 0;
            touchOnCount = 0;

            touchIndex = -1;
            fingerID = -1;

            currentPosition = Vector2.zero;
            prevPosition = Vector2.zero;

            isTouchOn = false;
            isTouchIn = false;
            isTouchOut = false;

            touchInObject = null;
            touchOnObject = null;
            touchOutObject = null;

            fromObject = null;

            worldPos = Vector3.zero;
            pickPos = Vector3.zero;
        }

        #region destroy
        /// <summary>
        /// Resets exactly the same fields to the same values as init.
        /// </summary>
        public virtual void destroy()
        {
            touchCount = 0;
            touchInCount = 0;
            touchOutCount = 0;
            touchOnCount = 0;

            touchIndex = -1;
            fingerID = -1;

            currentPosition = Vector2.zero;
            prevPosition = Vector2.zero;

            isTouchOn = false;
            isTouchIn = false;
            isTouchOut = false;

            touchInObject = null;
            touchOnObject = null;
            touchOutObject = null;

            fromObject = null;

            worldPos = Vector3.zero;
            pickPos = Vector3.zero;
        }
        #endregion

        /// <summary>
        /// delta position별. 이동량
        /// </summary>
        public Vector2 deltaPosition
        {
            // Zero right after onTouchIn, because that call sets both positions to the press
            // point. Example: prev (100,200) and current (110,195) give (10,-5).
            get { return currentPosition - prevPosition; }
        }

        /// <summary>
        /// drag 여부(down/up이벤트는 false, move이벤트때는 true)
        /// </summary>
        public bool isDrag
        {
            // True once the finger has pressed and continued without lifting, while the latest
            // raycast hits the press object. Example: pressing button A and moving while still
            // over A gives true; moving onto B sets fromObject to B and gives false.
            get { return (object.Equals(fromObject, touchInObject)) && isTouchOn && isTouchIn && !isTouchOut; }
        }

        /// <summary>
        /// touch상태
        /// </summary>
        public int touchType
        {
            // Checked from the last phase backwards, so out (2) beats on (1) beats in (0). The
            // value -1 means no event yet, and processDelegate then calls no listener. Because the
            // flags accumulate, a finger that moved and then lifted reports 2.
            get
            {
                int tType = -1;

                if (isTouchOut)
                    tType = 2;
                else if (isTouchOn)
                    tType = 1;
                else if (isTouchIn)
                    tType = 0;

                return tType;
            }
        }

        /// <summary>
        /// Raycasts the press point. The result becomes both touchInObject and fromObject, and
        /// worldPos and pickPos are written through ref.
        /// </summary>
        public void onTouchIn(Vector2 _inPos)
        {
            prevPosition = _inPos;
            currentPosition = _inPos;

            isTouchIn = true;

            touchInObject = TouchMgr.onRayCast(_inPos, ref worldPos, ref pickPos);
            fromObject = touchInObject;
        }

        /// <summary>
        /// Shifts the old current position into prevPosition before storing the new one, so
        /// deltaPosition covers just this step.
        /// </summary>
        public void onTouch(Vector2 _inPos)
        {
            prevPosition = currentPosition;
            currentPosition = _inPos;

            isTouchOn = true;

            touchOnObject = TouchMgr.onRayCast(_inPos, ref worldPos, ref pickPos);
            fromObject = touchOnObject;
        }

        /// <summary>
        /// Same body as onTouch: it raycasts and updates touchOnObject and fromObject.
        /// </summary>
        public void onTouchStationary(Vector2 _inPos)
        {
            prevPosition = currentPosition;
            currentPosition = _inPos;

            isTouchOn = true;

            touchOnObject = TouchMgr.onRayCast(_inPos, ref worldPos, ref pickPos);
            fromObject = touchOnObject;
        }
        
        /// <summary>
        /// Sets isTouchOut, which makes touchType 2 and isDrag false from here on. fromObject now
        /// points at the object under the release point.
        /// </summary>
        public void onTouchOut(Vector2 _inPos)
        {
            prevPosition = currentPosition;
            currentPosition = _inPos;

            isTouchOut = true;

            touchOutObject = TouchMgr.onRayCast(_inPos, ref worldPos, ref pickPos);
            fromObject = touchOutObject;
        }

        /// <summary>
        /// Plain reference comparison, so a null argument matches a record whose last raycast hit
        /// nothing.
        /// </summary>
        public bool isFromObject(GameObject _gameObject)
        {
            return fromObject == _gameObject;
        }
    }

    
}

//====================================================================================
// interface
//====================================================================================
public partial class TouchMgr : SingletonObject<TouchMgr>
{
    #region ITouchEvent
    /// <summary>
    /// Implemented by listeners handed to pushRegistry. The TouchInfo they receive is reused across
    /// frames and disposed after its touch-out, so a listener should copy any values it wants to
    /// keep.
    /// </summary>
    public interface ITouchEvent
    {
        void onTouchIn(TouchRegistry _touchRegistry, TouchInfo _value);
        void onTouch(TouchRegistry _touchRegistry, TouchInfo _value);
        void onTouchOut(TouchRegistry _touchRegistry, TouchInfo _value);
    }
    #endregion
}

public partial class TouchMgr : SingletonObject<TouchMgr>
{
    /// <summary>
    /// 등록 
    /// </summary>
    public TouchRegistry pushRegistry(GameObject _target, ITouchEvent _caller)
    {
        // The entry comes from the pool and is queued, not made live. It starts receiving events
        // at the next updateRegistry, which in Update runs before the same frame's dispatch. Keep
        // the returned handle to pass to removeRegistry.
        TouchRegistry touchInfo_ = SingletonObject<ClassObjectPool>.instance.pop<TouchRegistry>();
        touchInfo_.vTarget = _target;
        touchInfo_.vCaller = _caller;

        return pushRegistry(touchInfo_);
    }

    /// <summary>
    /// 사용제거
    /// </summary>
    public void removeRegistry(TouchRegistry _touchinfo)
    {
        // Null is ignored.
        if (null == _touchinfo)
        { return; }

        // Removal is queued by identity and applied in updateRegistry after pending pushes. An
        // entry pushed and removed before the same update therefore ends up absent. The entry is
        // not disposed here.
        vRemoveRegisties.push(_touchinfo.identity, _touchinfo);
    }
}

//====================================================================================
//====================================================================================
public partial class TouchMgr : SingletonObject<TouchMgr>
{
    /// <summary>
    /// vTouchRegistries is the live set that processDelegate enumerates. The push and remove maps
    /// hold pending changes, so the live set changes only inside updateRegistry and never during
    /// dispatch.
    /// </summary>
    sg.Map<ulong, TouchRegistry> vTouchRegistries = new sg.Map<ulong, TouchRegistry>();
    sg.Map<ulong, TouchRegistry> vPushRegisties = new sg.Map<ulong, TouchRegistry>();
    sg.Map<ulong, TouchRegistry> vRemoveRegisties = new sg.Map<ulong, TouchRegistry>();

    /// <summary>
    /// vTouchContain holds every tracked finger. vTouchUpdateContain queues, in input order, the
    /// records touched in this pass. vTouchRemoveContain collects ended records so they can be
    /// disposed after dispatch.
    /// </summary>
    sg.Vector<TouchInfo> vTouchContain = new sg.Vector<TouchInfo>();
    sg.Vector<TouchInfo> vTouchUpdateContain = new sg.Vector<TouchInfo>();
    sg.Vector<TouchInfo> vTouchRemoveContain = new sg.Vector<TouchInfo>();

    /// <summary>
    /// Per-pass counts, reset at the start of each input pass and copied into each TouchInfo by
    /// processDelegate.
    /// </summary>
    int vTouchInCount = 0;
    int vTouchOnCount = 0;
    int vTouchOutCount = 0;
    #region pushRegistry
    public TouchRegistry pushRegistry(TouchRegistry _touchinfo)
    {
        if (null == _touchinfo)
        { return null; }

        // Rejecting null keeps updateRegistry from reading identity on a null entry.
        return vPushRegisties.push(_touchinfo.identity, _touchinfo);
    }
    #endregion

    #region updateRegistry
    void updateRegistry()
    {
        //------------------------
        // push
        //------------------------
        var iterator = vPushRegisties.vContainPtr.GetEnumerator();
        while (iterator.MoveNext())
        {
            var value = iterator.Current.Value;

            // An entry that is already live is skipped, so pushing a registered entry again
            // neither duplicates nor replaces it.
            if (vTouchRegistries.isExist(value.identity))
            {
                //이미 존재
                continue;
            }

            vTouchRegistries.push(value.identity, value);
        }
        // Cleared only after the enumeration finishes, not inside the loop.
        vPushRegisties.allRemove();

        //------------------------
        // remove
        //------------------------
        var iterator_r = vRemoveRegisties.vContainPtr.GetEnumerator();
        // Runs after the pushes, so a removal queued in the same frame as its push still takes
        // effect.
        while (iterator_r.MoveNext())
        {
            var value = iterator_r.Current.Value;
            vTouchRegistries.remove(value.identity);
        }
        vRemoveRegisties.allRemove();
    }
    #endregion
}

//====================================================================================
// processMouse
//====================================================================================
public partial class TouchMgr : SingletonObject<TouchMgr>
{
    /// <summary>
    /// Mouse counterpart of processTouches for button indexes 0 to 2. Within one button, down takes
    /// precedence over up, and up over held, in the same frame. All buttons share the one cursor
    /// position.
    /// </summary>
    void processMouse()
    {
        vTouchInCount = 0;
        vTouchOnCount = 0;
        vTouchOutCount = 0;

        // Gives button 0 the id int.MaxValue-4, button 1 int.MaxValue-3 and button 2
        // int.MaxValue-2, so each button has its own TouchInfo in vTouchContain.
        int fingerID = int.MaxValue - 4;

        Vector3 pos = Input.mousePosition;

        for (int index = 0; index < 3; ++index)
        {
            TouchInfo touchInfo_ = null;

            if (Input.GetMouseButtonDown(index))
            {
                // pos is a Vector3 and converts implicitly to Vector2, dropping z.
                touchInfo_ = onTouchIn(fingerID, pos);
                ++vTouchInCount;
            }
            else if (Input.GetMouseButtonUp(index))
            {
                touchInfo_ = onTouchOut(fingerID, pos);
                ++vTouchOutCount;
            }
            else if (Input.GetMouseButton(index))
            {
                touchInfo_ =onTouch(fingerID, pos);
                ++vTouchOnCount;
            }

            if (null != touchInfo_)
            {
                vTouchUpdateContain.push(touchInfo_);
            }

            ++fingerID;
        }
    }
}

//====================================================================================
// processTouches
//====================================================================================
public partial class TouchMgr : SingletonObject<TouchMgr>
{
    /// <summary>
    /// Handles one event per active finger per frame. The Stationary phase matches no branch, so
    /// that finger gets no event and nothing is queued, while its TouchInfo stays in vTouchContain.
    /// </summary>
    void processTouches()
    {
		vTouchInCount = 0;
        vTouchOnCount = 0;
        vTouchOutCount = 0;

        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.touches[i];
            TouchInfo touchInfo_ = null;

            if (touch.phase == TouchPhase.Began)
            {
                touchInfo_ = onTouchIn(touch.fingerId, touch.position);
                ++vTouchInCount;
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                touchInfo_ = onTouchOut(touch.fingerId, touch.position);
                ++vTouchOutCount;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                //현재 move는 touch로 처리리
                touchInfo_ = onTouch(touch.fingerId, touch.position);
                ++vTouchOnCount;
            }

            if (null != touchInfo_)
            {
                vTouchUpdateContain.push(touchInfo_);
            }
        }
    }
}

//====================================================================================
// onTouch
//====================================================================================
public partial class TouchMgr : SingletonObject<TouchMgr>
{
    /// <summary>
    /// touchIn
    /// </summary>
    public TouchInfo onTouchIn(int _fingerID, Vector2 _inPos)
    {
        // Finds or creates the finger's record and then applies the phase. Only processTouches and
        // processMouse queue the result for dispatch, so calling this directly updates the record
        // but raises no listener event.
        TouchInfo touchInfo_ = getTouchInfo(_fingerID);
        if (null != touchInfo_)
        {
            touchInfo_.onTouchIn(_inPos);
        }

        return touchInfo_;
    }

    /// <summary>
    /// touch
    /// </summary>
    public TouchInfo onTouch(int _fingerID, Vector2 _inPos)
    {
        TouchInfo touchInfo_ = getTouchInfo(_fingerID);
        if (null != touchInfo_)
        {
            touchInfo_.onTouch(_inPos);
        }

        return touchInfo_;
    }

    /// <summary>
    /// touchOut
    /// </summary>
    public TouchInfo onTouchOut(int _fingerID, Vector2 _inPos)
    {
        TouchInfo touchInfo_ = getTouchInfo(_fingerID);
        if (null != touchInfo_)
        {
            touchInfo_.onTouchOut(_inPos);
        }

        return touchInfo_;
    }

    /// <summary>
    /// The first call for a finger creates the record and treats it as a press. Later calls treat
    /// it as a continued touch. It never issues touch-out and never queues for dispatch.
    /// </summary>
    public TouchInfo onTouchCheck(int _fingerID, Vector2 _inPos)
    {
        TouchInfo outTouchInfo_ = null;

        for (int i = 0; i < vTouchContain.count; ++i)
        {
            TouchInfo touchinfo_ = vTouchContain[i];
            if (_fingerID == touchinfo_.fingerID)
            {
                outTouchInfo_ = touchinfo_;
                outTouchInfo_.touchIndex = i;
                break;
            }
        }

        if (null == outTouchInfo_)
        {
            outTouchInfo_ = vTouchContain.push(SingletonObject<ClassObjectPool>.instance.pop<TouchInfo>());
            outTouchInfo_.fingerID = _fingerID;
            // A fresh record points fromObject at the manager's own object until the first raycast
            // overwrites it, possibly with null.
            outTouchInfo_.fromObject = this.gameObject;
            outTouchInfo_.touchIndex = vTouchContain.count - 1;

            outTouchInfo_.onTouchIn(_inPos);
        }
        else
        {
            outTouchInfo_.onTouch(_inPos);
        }

        return outTouchInfo_;
    }

    /// <summary>
    /// Linear search by fingerID that appends a new pooled record on a miss. touchIndex is
    /// rewritten on every hit, so it reflects the record's position at lookup time rather than at
    /// creation.
    /// </summary>
    TouchInfo getTouchInfo(int _fingerID)
    {
        TouchInfo outTouchInfo_ = null;

        for (int i = 0; i < vTouchContain.count; ++i)
        {
            TouchInfo touchinfo_ = vTouchContain[i];
            if (_fingerID == touchinfo_.fingerID)
            {
                outTouchInfo_ = touchinfo_;
                outTouchInfo_.touchIndex = i;
                break;
            }
        }

        if (null == outTouchInfo_)
        {
            outTouchInfo_ = vTouchContain.push(SingletonObject<ClassObjectPool>.instance.pop<TouchInfo>());
            outTouchInfo_.fingerID = _fingerID;
            outTouchInfo_.fromObject = this.gameObject;
            // The new record was just pushed, so count - 1 is its index.
            outTouchInfo_.touchIndex = vTouchContain.count - 1;
        }

        return outTouchInfo_;
    }
}

//====================================================================================
// processDelegate
//====================================================================================
public partial class TouchMgr : SingletonObject<TouchMgr>
{
    /// <summary>
    /// Drains the queue in order with frontPop until it returns null, dispatching each record to
    /// every live registry by touchType. Example: in a frame where finger 0 begins and finger 1
    /// ends, both records get touchCount 2, touchInCount 1 and touchOutCount 1. Finger 0 then goes
    /// to onTouchIn and finger 1 to onTouchOut, and afterwards finger 1 is removed and disposed.
    /// </summary>
    void processDelegate()
    {
        TouchInfo touchInfo_ = vTouchUpdateContain.frontPop();
        
        while (null != touchInfo_)
        {
            // Read before any removal, so touches ending this frame are still counted.
            touchInfo_.touchCount = vTouchContain.count;
            touchInfo_.touchInCount = vTouchInCount;
            touchInfo_.touchOnCount = vTouchOnCount;
            touchInfo_.touchOutCount = vTouchOutCount;

            var iterator = vTouchRegistries.vContainPtr.GetEnumerator();
            while (iterator.MoveNext())
            {
                var value = iterator.Current.Value;
                // Evaluated for each registry. A record with touchType -1 matches no case and
                // reaches no listener.
                switch (touchInfo_.touchType)
                {
                    case 0: value.onTouchIn(touchInfo_); break;
                    case 1: value.onTouch(touchInfo_); break;
                    case 2:
                        {
                            value.onTouchOut(touchInfo_);
                        }
                        break;
                }
            }

            // Only ended records are scheduled for removal. Others stay tracked for later frames.
            if (2 == touchInfo_.touchType)
            {
                vTouchRemoveContain.push(touchInfo_);
            }

            touchInfo_ = vTouchUpdateContain.frontPop();
        }


        // Removal and Dispose wait until all dispatch is done, so every listener sees the
        // touch-out with intact data. Dispose resets the record through init.
        for (int i = 0; i < vTouchRemoveContain.count; ++i)
        {
            touchInfo_ = vTouchRemoveContain[i];
            vTouchContain.remove(touchInfo_);
            touchInfo_.Dispose();
        }
        vTouchRemoveContain.allRemove();
    }
}


//====================================================================================
//====================================================================================
public partial class TouchMgr : SingletonObject<TouchMgr>
{
    /// <summary>
    /// Reads Input directly, independent of the tracked records. It is true while any finger is on
    /// screen, including stationary ones.
    /// </summary>
    public static bool isTouch
    {
        get
        {
            return Input.touchCount != 0;
        }
    }
}

//====================================================================================
// static function.
//====================================================================================
public partial class TouchMgr : SingletonObject<TouchMgr>
{
    #region static function.
    /// <summary>
    /// One raycast candidate, carrying the NGUI raycast depth used to order overlapping UI hits.
    /// </summary>
    struct DepthEntry
    {
        public int depth;
        public RaycastHit hit;
        public GameObject go;
    }

    /// <summary>
    /// A plane with normal Vector3.back at distance 0 is the z = 0 plane. The 2D modes intersect
    /// the ray with it to get the point tested by Physics2D.
    /// </summary>
    static Plane m2DPlane = new Plane(Vector3.back, 0f);
    /// <summary>
    /// A fixed buffer, so at most 10 overlapping 2D colliders are considered per query.
    /// </summary>
    static Collider2D[] gCollider2Ds = new Collider2D[10];
    /// <summary>
    /// Static and cleared at the start of each UI query, so it is shared by every call.
    /// </summary>
    static BetterList<DepthEntry> mHits = new BetterList<DepthEntry>();
    /// <summary>
    /// Walks from the nearest UIPanel up through its parents, requiring the point to be visible in
    /// every panel. An object under no panel counts as visible.
    /// </summary>
    static bool IsVisible(ref DepthEntry de)
    {
        for (UIPanel parentPanel = NGUITools.FindInParents<UIPanel>(de.go); parentPanel != null; parentPanel = parentPanel.parentPanel)
        {
            if (!parentPanel.IsVisible(de.hit.point))
            {
                return false;
            }
        }
        return true;
    }

    static bool IsVisible(Vector3 worldPoint, GameObject go)
    {
        for (UIPanel parentPanel = NGUITools.FindInParents<UIPanel>(go); parentPanel != null; parentPanel = parentPanel.parentPanel)
        {
            if (!parentPanel.IsVisible(worldPoint))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Tries each UICamera in list order and returns the first object hit according to that
    /// camera's event type, or null. A later camera is consulted only when earlier ones are skipped
    /// or miss.
    /// </summary>
    public static GameObject onRayCast(Vector3 inPos, ref Vector3 worldPos, ref Vector3 pickPos)
    {
        GameObject outGameObject_ = null;

        for (int i = 0; i < UICamera.list.size; ++i)
        {
            UICamera currentCamera_ = UICamera.list[i];

            if (!currentCamera_.enabled || !NGUITools.GetActive(currentCamera_.gameObject))
            { continue; }

            Vector3 viewportPos = currentCamera_.cachedCamera.ScreenToViewportPoint(inPos);
            // Assigned before the viewport checks, so worldPos ends up reflecting the last camera
            // reached, even one that was then skipped or missed.
            worldPos = currentCamera_.cachedCamera.ScreenToWorldPoint(inPos);

            if (float.IsNaN(viewportPos.x) || float.IsNaN(viewportPos.y))
            { continue; }

            // Skips cameras whose viewport does not contain the point. Example: a camera covering
            // the left half of a 1000-pixel-wide screen maps x=600 to viewport x 1.2, so it is
            // skipped.
            if (viewportPos.x < 0f || viewportPos.x > 1f || viewportPos.y < 0f || viewportPos.y > 1f)
            { continue; }

            Ray ray_ = currentCamera_.cachedCamera.ScreenPointToRay(inPos);

            // Only layers that this camera both renders and accepts as event receivers are hit.
            int layer = currentCamera_.cachedCamera.cullingMask & currentCamera_.eventReceiverMask;
            // Example: with rangeDistance 0, near 0.3 and far 1000, the ray length is 999.7.
            float dist = (currentCamera_.rangeDistance > 0f) ? currentCamera_.rangeDistance : (currentCamera_.cachedCamera.farClipPlane - currentCamera_.cachedCamera.nearClipPlane);

            if (UICamera.EventType.World_3D == currentCamera_.eventType)
            {
                RaycastHit hitInfo_;

                // Only the nearest hit is taken, and objects behind it are ignored.
                if (Physics.Raycast(ray_, out hitInfo_, dist, layer))
                {
                    pickPos = hitInfo_.point;
                    return hitInfo_.collider.gameObject;
                }
            }
            else if (UICamera.EventType.UI_3D == currentCamera_.eventType)
            {
                // Takes all hits, because the nearest collider need not be the widget drawn on
                // top. Ordering is by NGUI depth instead of distance.
                RaycastHit[] hitInfos_ = Physics.RaycastAll(ray_, dist, layer);

                mHits.Clear();

                if (hitInfos_.Length > 1)
                {
                    for (int j = 0; j < hitInfos_.Length; j++)
                    {
                        GameObject hitObject = hitInfos_[j].collider.gameObject;
                        UIWidget widget = hitObject.GetComponent<UIWidget>();
                        if (widget != null)
                        {
                            // A widget must be visible and pass its hitCheck, if it has one. A
                            // collider that is not a widget is skipped when its nearest UIRect has
                            // alpha below 0.001.
                            if (!(widget.isVisible && (widget.hitCheck == null || widget.hitCheck(hitInfos_[j].point))))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            UIRect parentRect = NGUITools.FindInParents<UIRect>(hitObject);
                            if (parentRect != null && parentRect.finalAlpha < 0.001f)
                            {
                                continue;
                            }
                        }
                        DepthEntry item = new DepthEntry();
                        item.depth = NGUITools.CalculateRaycastDepth(hitObject);
                        // Candidates whose depth comes back as int.MaxValue are left out.
                        if (item.depth != int.MaxValue)
                        {
                            item.hit = hitInfos_[j];
                            item.go = hitInfos_[j].collider.gameObject;
                            mHits.Add(item);
                        }
                    }
                    // Descending sort, so the highest depth comes first. Example: depths 3, 10, 7
                    // become 10, 7, 3.
                    mHits.Sort(delegate(DepthEntry r1, DepthEntry r2) {
                        return r2.depth.CompareTo(r1.depth);
                    });

                    for (int k = 0; k < mHits.size; k++)
                    {
                        // Returns the first candidate whose panels show its hit point. If none
                        // qualifies, the loop moves on to the next camera.
                        if (IsVisible(ref mHits.buffer[k]))
                        {
                            pickPos = mHits[k].hit.point;
                            return mHits[k].go;
                        }
                    }
                    mHits.Clear();
                }
                else if (hitInfos_.Length == 1)
                {
                    // Same checks without depth ordering. A failed check moves on to the next
                    // camera.
                    GameObject singleObject = hitInfos_[0].collider.gameObject;
                    UIWidget singleWidget = singleObject.GetComponent<UIWidget>();
                    if (singleWidget != null)
                    {
                        if (!singleWidget.isVisible || (singleWidget.hitCheck != null && !singleWidget.hitCheck(hitInfos_[0].point)))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        UIRect singleRect = NGUITools.FindInParents<UIRect>(singleObject);
                        if (singleRect != null && singleRect.finalAlpha < 0.001f)
                        {
                            continue;
                        }
                    }
                    if (IsVisible(hitInfos_[0].point, hitInfos_[0].collider.gameObject))
                    {
                        pickPos = hitInfos_[0].point;
                        return hitInfos_[0].collider.gameObject;
                    }
                }
            }
            else if (UICamera.EventType.World_2D == currentCamera_.eventType)
            {
                float rayPoint_;
                // A ray parallel to the z = 0 plane gives no intersection, and the camera yields
                // nothing.
                if (m2DPlane.Raycast(ray_, out rayPoint_))
                {
                    Vector3 vector = ray_.GetPoint(rayPoint_);

                    Collider2D collider2D_ = null;
                    int hitCount = Physics2D.OverlapPointNonAlloc((Vector2)vector, gCollider2Ds, layer);
                    // World_2D takes the first overlap result without any depth ordering.
                    collider2D_ = hitCount > 0 ? gCollider2Ds[0] : null;

                    if (collider2D_) 
                    {
                        pickPos = vector;
                        return collider2D_.gameObject;
                    }
                }
            }
            else if (UICamera.EventType.UI_2D == currentCamera_.eventType)
            {
                float rayPoint_;
                if (m2DPlane.Raycast(ray_, out rayPoint_))
                {
                    Vector3 vector = ray_.GetPoint(rayPoint_);

                    // Only the first hitCount buffer entries are read below, so stale entries from
                    // earlier queries are ignored.
                    int hitCount = Physics2D.OverlapPointNonAlloc((Vector2)vector, gCollider2Ds, layer);

                    Collider2D[] collider2Ds = gCollider2Ds;
                    mHits.Clear();
                    DepthEntry depthEntry = new DepthEntry();

                    if (collider2Ds.Length > 1)
                    {
                        for (int j = 0; j < hitCount; j++)
                        {
                            GameObject hitObject = collider2Ds[j].gameObject;
                            UIWidget widget = hitObject.GetComponent<UIWidget>();
                            if (widget != null)
                            {
                                if (!widget.isVisible || (widget.hitCheck != null && !widget.hitCheck(vector)))
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                UIRect parentRect = NGUITools.FindInParents<UIRect>(hitObject);
                                if (parentRect != null && parentRect.finalAlpha < 0.001f)
                                {
                                    continue;
                                }
                            }
                            depthEntry.depth = NGUITools.CalculateRaycastDepth(hitObject);
                            // Stores the 2D point in hit so that IsVisible(ref) can test it
                            // against panels. depthEntry is a struct, so each Add copies its
                            // current values.
                            depthEntry.hit.point = vector;
                            if (depthEntry.depth != int.MaxValue)
                            {
                                depthEntry.go = hitObject;
                                mHits.Add(depthEntry);
                            }
                        }
                        mHits.Sort(delegate(DepthEntry r1, DepthEntry r2) {
                            return r2.depth.CompareTo(r1.depth);
                        });
                        for (int k = 0; k < mHits.size; k++)
                        {
                            if (IsVisible(ref mHits.buffer[k]))
                            {
                                pickPos = mHits[k].hit.point;
                                return mHits[k].go;
                            }
                        }
                        mHits.Clear();
                    }
                    else if (collider2Ds.Length == 1)
                    {
                        GameObject singleObject = collider2Ds[0].gameObject;
                        UIWidget singleWidget = singleObject.GetComponent<UIWidget>();
                        if (singleWidget != null)
                        {
                            if (!singleWidget.isVisible || (singleWidget.hitCheck != null && !singleWidget.hitCheck(vector)))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            UIRect singleRect = NGUITools.FindInParents<UIRect>(singleObject);
                            if (singleRect != null && singleRect.finalAlpha < 0.001f)
                            {
                                continue;
                            }
                        }
                        if (IsVisible(vector, singleObject))
                        {
                            pickPos = vector;
                            return singleObject;
                        }
                    }
                }
            }
        }

        // No camera produced a hit, and pickPos is left unchanged.
        return outGameObject_;
    }
    #endregion
}

//====================================================================================
// Instance virtual function
//====================================================================================
public partial class TouchMgr : SingletonObject<TouchMgr>
{
    public virtual void Awake()
    {
        init();
    }

    public virtual void OnDestroy()
    {}

    public virtual void Start()
    {}

    /// <summary>
    /// Input comes first so records exist. Pending registry changes apply before dispatch, and
    /// dispatch runs last. Registrations made inside listener callbacks wait for the next frame's
    /// updateRegistry.
    /// </summary>
    public virtual void Update()
    {
        processTouches();
        updateRegistry();
        processDelegate();
    }

    public virtual void LateUpdate()
    {}

    /// <summary>
    /// Disposes every tracked record and clears both queues. Touches in progress are dropped
    /// without touch-out events, and the registries are untouched.
    /// </summary>
    public virtual void OnEnable()
    {
        for (int i = 0; i < vTouchContain.count; ++i)
        {
            vTouchContain[i].Dispose();
        }
        vTouchContain.allRemove();
        vTouchUpdateContain.allRemove();
        vTouchRemoveContain.allRemove();
    }

    /// <summary>
    /// Same clearing as OnEnable. A finger still down afterwards starts a fresh record on its next
    /// event.
    /// </summary>
    public virtual void OnDisable()
    {
        for (int i = 0; i < vTouchContain.count; ++i)
        {
            vTouchContain[i].Dispose();
        }
        vTouchContain.allRemove();
        vTouchUpdateContain.allRemove();
        vTouchRemoveContain.allRemove();
    }

    /// <summary>
    /// Forwards to the base class only.
    /// </summary>
    public override void OnApplicationFocus(bool _FocusStatus)
    {
        base.OnApplicationFocus(_FocusStatus);
    }

    public override void OnApplicationPause(bool _PauseStatus)
    {
        base.OnApplicationPause(_PauseStatus);
    }

    public override void OnApplicationQuit()
    {
        base.OnApplicationQuit();
    }
}

//====================================================================================
//====================================================================================
public partial class TouchMgr : SingletonObject<TouchMgr>
{
    /// <summary>
    /// Empty, so Awake's call to init performs no setup.
    /// </summary>
    void init()
    {}

    void destroy()
    {}
}
