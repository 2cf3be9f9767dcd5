/*
 * Tracks each finger of Unity touch input in a pooled TouchInfo component, works out what lies
 * under it through the NGUI camera list, and passes each frame's changes to registered listeners.
 * Update first runs processTouches, which finds or allocates a TouchInfo per finger id and queues
 * it. It then runs processDelegate, which sends each queued record to the in, on or out listeners
 * according to its touchType. Ended records are cleared and returned to the free pool only after
 * dispatch. The active list, the update and remove queues and the free pool are shared by every
 * method, so one TouchInfo moves between them over a touch's life.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using sg;

public class TouchEvent : MonoBehaviour, IUnityBehaviour
{
    /// <summary>
    /// Holds one finger's state: its positions on the previous and current update, which phases it
    /// has seen, the object hit in each phase, and the frame's touch counts copied in by
    /// processDelegate. Instances are components on the owning TouchEvent's GameObject and are
    /// reused through its pool.
    /// </summary>
    public class TouchInfo : MonoBehaviour
    {
        public int touchIndex = -1;
        public int fingerID = -1;
        public Vector2 currentPosition = Vector2.zero;
        public Vector2 prevPosition = Vector2.zero;

        public int touchCount;
        public int touchInCount;
        public int touchOutCount;
        public int touchOnCount;

		public bool isTouchOn = false;
		public bool isTouchIn = false;
		public bool isTouchOut = false;

		public GameObject touchInObject = null;
		public GameObject touchOnObject = null;
		public GameObject touchOutObject = null;
        public GameObject fromObject = null;

		public Vector3 worldPos = Vector3.zero;
		public Vector3 pickPos = Vector3.zero;

        /// <summary>
        /// Movement since the previous update, e.g. prev (10,20) and current (15,22) give (5,2); it
        /// is zero right after onTouchIn, which sets both positions to the same point.
        /// </summary>
        public Vector2 deltaPosition { get { return currentPosition - prevPosition; } }
        /// <summary>
        /// True only while the finger is held and has not ended, and the object hit at touch-in is
        /// the same object as fromObject, which getTouchInfo sets to the owning TouchEvent's
        /// GameObject.
        /// </summary>
        public bool isDrag { get {return object.Equals(fromObject, touchInObject) && isTouchOn && isTouchIn && !isTouchOut; }}
        /// <summary>
        /// Works because init adds every TouchInfo to the same GameObject as its TouchEvent.
        /// </summary>
        public TouchEvent p_TouchEvent { get { return gameObject.GetComponent<TouchEvent>(); } }

        /// <summary>
        /// Each lifecycle callback finishes with onClear, so whatever onTouchStationary sets here
        /// is reset to the empty state: finger id -1, no phase flags and no objects.
        /// </summary>
        public void Awake() {
            onTouchStationary(Vector3.zero);
            onClear();
        }
        public void Start()
        {
            onTouchStationary(Vector3.zero);
            onClear();
        }
        public void OnEnable()
        {
            onTouchStationary(Vector3.zero);
            onClear();
        }
        public void OnDisable()
        {
            onTouchStationary(Vector3.zero);
            onClear();
        }

        public override string ToString()
        {
            return string.Format("FingerID = {0} TouchType = {1} PrevMove = {2} CurMove = {3}", fingerID, touchType, prevPosition.ToString(), currentPosition.ToString());
        }

        /// <summary>
        /// Maps the phase flags to 0 (in), 1 (on) or 2 (out), with out taking priority over on and
        /// on over in. A finger that began and then moved has isTouchIn and isTouchOn both set, so
        /// it reports 1. It reports -1 when no flag is set.
        /// </summary>
        public int touchType 
        {
            get
            {
                int type = -1;
                if (isTouchOut)  type = 2;
                else if (isTouchOn) type = 1;
                else if (isTouchIn) type = 0;

                return type;
            }
        }
        /// <summary>
        /// Resets every field except the touchInCount, touchOnCount and touchOutCount counters, and
        /// sets fingerID back to -1. processDelegate and OnEnable/OnDisable call it before a record
        /// goes back into the free pool.
        /// </summary>
        public void onClear()
        {
            touchCount = 0;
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
        public void onTouchIn(Vector2 _inPos)
        {
			// Both positions get the same start point, so deltaPosition is zero on the first
			// frame.
			prevPosition = _inPos;
			currentPosition = _inPos;
            isTouchIn = true;
            touchInObject = TouchEvent.onRayCast(_inPos, ref worldPos, ref pickPos);
        }
        public void onTouch(Vector2 _inPos)
        {
			// Shifts the last position into prevPosition before storing the new one, which is what
			// deltaPosition measures.
			prevPosition = currentPosition;
            currentPosition = _inPos;
            isTouchOn = true;
            touchOnObject = TouchEvent.onRayCast(_inPos, ref worldPos, ref pickPos);
        }
		public void onTouchStationary(Vector2 _inPos)
		{
			prevPosition = currentPosition;
			currentPosition = _inPos;
			isTouchOn = true;
			touchOnObject = TouchEvent.onRayCast(_inPos, ref worldPos, ref pickPos);
		}
        public void onTouchOut(Vector2 _inPos)
        {
			prevPosition = currentPosition;
            currentPosition = _inPos;
            isTouchOut = true;
            touchOutObject = TouchEvent.onRayCast(_inPos, ref worldPos, ref pickPos);
        }
    }

    /// <summary>
    /// The active records, one per tracked finger id; their positions in this list are stored in
    /// touchIndex.
    /// </summary>
    Vector<TouchInfo> vTouchContain = new Vector<TouchInfo>();
    /// <summary>
    /// Records changed this frame, waiting for processDelegate to dispatch them.
    /// </summary>
    Vector<TouchInfo> vTouchUpdateContain = new Vector<TouchInfo>();
    /// <summary>
    /// Records to drop from vTouchContain once dispatch is done.
    /// </summary>
    Vector<TouchInfo> vTouchRemoveContain = new Vector<TouchInfo>();
    /// <summary>
    /// The free pool of cleared records; init fills it with five, which caps how many fingers can
    /// be tracked at once.
    /// </summary>
    Vector<TouchInfo> vTouchStructContain = new Vector<TouchInfo>();

    /// <summary>
    /// Per-frame counts of fingers that began, moved and ended. They are reset at the start of each
    /// scan and copied into every dispatched record.
    /// </summary>
    public int vTouchInCount = 0;
    public int vTouchOnCount = 0;
    public int vTouchOutCount = 0;

    /// <summary>
    /// Listeners for each phase. A listener whose target implements ITouchEvent is called through
    /// that interface; otherwise the TouchInfo goes into its first parameter and the delegate is
    /// executed.
    /// </summary>
    public List<EventDelegate> vTouchInContain = new List<EventDelegate>();
    public List<EventDelegate> vTouchOnContain = new List<EventDelegate>();
    public List<EventDelegate> vTouchOutContain = new List<EventDelegate>();
    public static bool isTouch { get { return Input.touchCount == 0 ? false : true; } }

    public void Awake() {
        init();
    }
    public void OnDestroy() {
        destroy();
    }
    /// <summary>
    /// Fires every registered listener once with a null first parameter. This assumes each delegate
    /// has at least one parameter slot.
    /// </summary>
    public void Start()
    {
        for (int i = 0; i < vTouchInContain.Count; i++) {
            EventDelegate a_eventDelegate = vTouchInContain[i];
            a_eventDelegate.parameters[0].obj = null;
            a_eventDelegate.Execute();
        }
        for (int i = 0; i < vTouchOnContain.Count; i++) {
            EventDelegate a_eventDelegate = vTouchOnContain[i];
            a_eventDelegate.parameters[0].obj = null;
            a_eventDelegate.Execute();
        }
        for (int i = 0; i < vTouchOutContain.Count; i++) {
            EventDelegate a_eventDelegate = vTouchOutContain[i];
            a_eventDelegate.parameters[0].obj = null;
            a_eventDelegate.Execute();
        }
    }
	public void Update () 
	{
        processTouches();
        processDelegate();
	}
    public void LateUpdate()
    {
    }

    /// <summary>
    /// Clears every active record and moves it back to the free pool, then drops pending updates
    /// and resets the counts, so no touch carries over across enable or disable.
    /// </summary>
    public void OnEnable()
    {
        TouchInfo touchInfo = vTouchContain.frontPop();
        while (null != touchInfo)
        {
            touchInfo.onClear();
            vTouchStructContain.push(touchInfo);
            touchInfo = vTouchContain.frontPop();
        }
        vTouchUpdateContain.allRemove();
        vTouchInCount = 0;
        vTouchOnCount = 0;
        vTouchOutCount = 0;
    }
    public void OnDisable()
    {
        TouchInfo touchInfo = vTouchContain.frontPop();
        while (null != touchInfo)
        {
            touchInfo.onClear();
            vTouchStructContain.push(touchInfo);
            touchInfo = vTouchContain.frontPop();
        }
        vTouchUpdateContain.allRemove();
        vTouchInCount = 0;
        vTouchOnCount = 0;
        vTouchOutCount = 0;
    }

    /// <summary>
    /// Pre-allocates five TouchInfo components on this GameObject as the free pool. Once they are
    /// all in use, getTouchInfo returns null for further fingers.
    /// </summary>
    void init() {
        for (int i = 0; i < 5; i++) {
            TouchInfo touchInfo = vTouchStructContain.push(gameObject.AddComponent<TouchInfo>());
            touchInfo.enabled = true;
        }
    }
    void destroy() {

    }
    /// <summary>
    /// Treats mouse buttons 0–2 as fingers with ids int.MaxValue-4 through int.MaxValue-2, so they
    /// do not collide with real touch ids. The same cursor position is used for all three buttons.
    /// </summary>
    void processMouse()
    {
        vTouchInCount = 0;
        vTouchOnCount = 0;
        vTouchOutCount = 0;

        int fingerID = int.MaxValue - 4;
        Vector3 inPos = Input.mousePosition;

        for (int i = 0; i < 3; i++, fingerID++) {
            TouchInfo touchInfo = null;
            if (Input.GetMouseButtonDown(i)) {
                touchInfo = onTouchIn(fingerID, inPos);
                vTouchInCount++;
            }
            else if (Input.GetMouseButtonUp(i)) {
                touchInfo = onTouchOut(fingerID, inPos);
                vTouchRemoveContain.push(touchInfo);
                vTouchOutCount++;
            }
            else if (Input.GetMouseButton(i)) {
                touchInfo = onTouch(fingerID, inPos);
                vTouchRemoveContain.push(touchInfo);
                vTouchOnCount++;
            }

            if (null != touchInfo) {
                vTouchUpdateContain.push(touchInfo);
            }
        }
    }

    /// <summary>
    /// Fingers in TouchPhase.Stationary match no branch here, so they are neither updated nor
    /// queued on frames when they do not move. Canceled is handled the same way as Ended.
    /// </summary>
    void processTouches()
    {
        vTouchInCount = 0;
        vTouchOnCount = 0;
        vTouchOutCount = 0;

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.touches[i];
            TouchInfo touchInfo = null;
            if (touch.phase == TouchPhase.Began)
            {
                // getTouchInfo may return null when the pool is empty; the null check below keeps
                // such a finger out of the update queue.
                touchInfo = onTouchIn(touch.fingerId, touch.position);
                vTouchInCount++;
            }
            else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
            {
                touchInfo = onTouchOut(touch.fingerId, touch.position);
                vTouchRemoveContain.push(touchInfo);
                vTouchOutCount++;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                touchInfo = onTouch(touch.fingerId, touch.position);
                vTouchOnCount++;
            }
            if (null != touchInfo)
            {
                vTouchUpdateContain.push(touchInfo);
            }
        }
    }
    /// <summary>
    /// Dispatch happens before removal, so touchCount still includes fingers that ended this frame.
    /// For example, if one of two fingers lifts, both out and on listeners see touchCount 2.
    /// </summary>
    void processDelegate()
    {
        TouchInfo touchInfo = vTouchUpdateContain.frontPop();
        while (null != touchInfo)
        {
            // Each record gets a snapshot of this frame's counts before its listeners run.
            touchInfo.touchCount = vTouchContain.count;
            touchInfo.touchInCount = vTouchInCount;
            touchInfo.touchOnCount = vTouchOnCount;
            touchInfo.touchOutCount = vTouchOutCount;
            switch (touchInfo.touchType)
            {
                case 0:
                    processDelegateTouchIn(touchInfo);
                    break;
                case 1:
                    processDelegateTouchOn(touchInfo);
                    break;
                case 2:
                    processDelegateTouchOut(touchInfo);
                    // Ended records are cleared right after their out listeners run and return to
                    // the pool. Listeners that need the data later must copy it during the call.
                    touchInfo.onClear();
                    vTouchStructContain.push(touchInfo);
                    break;
            }

            touchInfo = vTouchUpdateContain.frontPop();
        }

        // Removal runs after the whole queue is dispatched, so the indexes in vTouchContain stay
        // stable while listeners run.
        touchInfo = vTouchRemoveContain.frontPop();
        while (null != touchInfo) {
            vTouchContain.remove(touchInfo);
            touchInfo = vTouchRemoveContain.frontPop();
        }
    }
    /// <summary>
    /// The same EventDelegate objects are shared by every dispatch, so the first parameter is
    /// overwritten for each record; it holds only the last TouchInfo sent.
    /// </summary>
    void processDelegateTouchIn(TouchInfo _touchInfo)
    {
        if (null == _touchInfo) {
            return;
        }
        for (int i = 0; i < vTouchInContain.Count; i++) {
            EventDelegate a_eventDelegate = vTouchInContain[i];
            ITouchEvent _iTouchEvent = a_eventDelegate.target as ITouchEvent;
            if (_iTouchEvent != null) {
                _iTouchEvent.onTouchIn(_touchInfo);
            }
            else {
                a_eventDelegate.parameters[0].obj = _touchInfo;
                a_eventDelegate.Execute();
            }
        }
    }
    void processDelegateTouchOn(TouchInfo _touchInfo)
    {
        if (null == _touchInfo)
        {
            return;
        }
        for (int i = 0; i < vTouchOnContain.Count; i++)
        {
            EventDelegate a_eventDelegate = vTouchOnContain[i];
            ITouchEvent _iTouchEvent = a_eventDelegate.target as ITouchEvent;
            if (_iTouchEvent != null)
            {
                _iTouchEvent.onTouch(_touchInfo);
            }
            else
            {
                a_eventDelegate.parameters[0].obj = _touchInfo;
                a_eventDelegate.Execute();
            }
        }
    }
    void processDelegateTouchOut(TouchInfo _touchInfo)
    {
        if (null == _touchInfo)
        {
            return;
        }
        for (int i = 0; i < vTouchOutContain.Count; i++)
        {
            EventDelegate a_eventDelegate = vTouchOutContain[i];
            ITouchEvent _iTouchEvent = a_eventDelegate.target as ITouchEvent;
            if (_iTouchEvent != null)
            {
                _iTouchEvent.onTouchOut(_touchInfo);
            }
            else
            {
                a_eventDelegate.parameters[0].obj = _touchInfo;
                a_eventDelegate.Execute();
            }
        }
    }

    /// <summary>
    /// These three public entry points find or allocate a record for the finger and apply one phase
    /// to it. They return null, and change nothing, when the finger is new and the pool is empty.
    /// </summary>
    public TouchInfo onTouchIn(int _fingerID, Vector2 _inPos) {
        TouchInfo _touchInfo = getTouchInfo(_fingerID);
        if (null != _touchInfo) {
            _touchInfo.onTouchIn(_inPos);
        }
        return _touchInfo;
    }
    public TouchInfo onTouch(int _fingerID, Vector2 _inPos) {
        TouchInfo _touchInfo = getTouchInfo(_fingerID);
        if (null != _touchInfo) {
            _touchInfo.onTouch(_inPos);
        }
        return _touchInfo;
    }
    public TouchInfo onTouchOut(int _fingerID, Vector2 _inPos) {
        TouchInfo _touchInfo = getTouchInfo(_fingerID);
        if (null != _touchInfo) {
            _touchInfo.onTouchOut(_inPos);
        }
        return _touchInfo;
    }
    /// <summary>
    /// Works like getTouchInfo but also applies a phase: a newly allocated finger gets onTouchIn,
    /// and a finger already tracked gets onTouch. It returns null when the finger is new and no
    /// free record remains.
    /// </summary>
    public TouchInfo onTouchCheck(int _fingerID, Vector2 _inPos)
    {
        TouchInfo _touchInfo = null;
        for (int i = 0; i < vTouchContain.count; i++)
        {
            TouchInfo tInfo = vTouchContain.get(i);
            if (_fingerID == tInfo.fingerID) {
                _touchInfo = tInfo;
                _touchInfo.touchIndex = i;
                break;
            }
        }
        if (null == _touchInfo && 0 < vTouchStructContain.count)
        {
            _touchInfo = vTouchContain.push(vTouchStructContain.frontPop());
            _touchInfo.fingerID = _fingerID;
            _touchInfo.fromObject = gameObject;
            _touchInfo.touchIndex = vTouchContain.count - 1;
            _touchInfo.onTouchIn(_inPos);
        }
        else if (null != _touchInfo)
        {
            _touchInfo.onTouch(_inPos);
        }
        return _touchInfo;
    }
    /// <summary>
    /// Searches the active list by finger id and stores the match's index in touchIndex. If there
    /// is no match, it takes the front of the free pool, appends it, and stamps it with the id,
    /// this GameObject as fromObject, and its index (count minus one).
    /// </summary>
    TouchInfo getTouchInfo(int _fingerID) {
        TouchInfo _touchInfo = null;
        for (int i = 0; i < vTouchContain.count; i++) {
            TouchInfo tInfo = vTouchContain.get(i);
            if (_fingerID == tInfo.fingerID) {
                _touchInfo = tInfo;
                _touchInfo.touchIndex = i;
                break;
            }
        }
        if (null == _touchInfo && 0 < vTouchStructContain.count) {
            _touchInfo = vTouchContain.push(vTouchStructContain.frontPop());
            _touchInfo.fingerID = _fingerID;
            _touchInfo.fromObject = gameObject;
            _touchInfo.touchIndex = vTouchContain.count - 1;
        }
        return _touchInfo;
    }
    /// <summary>
    /// Each of these builds a new list of the active records whose touchType equals 0, 1 or 2.
    /// </summary>
    public TouchInfo[] getTouchInList() {
        Vector<TouchInfo> v_tempTouch = new Vector<TouchInfo>();
        for (int i = 0; i < vTouchContain.count; i++) {
            TouchInfo touchInfo = vTouchContain[i];
            if (touchInfo.touchType == 0) {
                v_tempTouch.push(touchInfo);
            }
        }
        return v_tempTouch.vValuesArray;
    }
    public TouchInfo[] getTouchOnList() {
        Vector<TouchInfo> v_tempTouch = new Vector<TouchInfo>();
        for (int i = 0; i < vTouchContain.count; i++)
        {
            TouchInfo touchInfo = vTouchContain[i];
            if (touchInfo.touchType == 1)
            {
                v_tempTouch.push(touchInfo);
            }
        }
        return v_tempTouch.vValuesArray;
    }
    public TouchInfo[] getTouchOutList() {
        Vector<TouchInfo> v_tempTouch = new Vector<TouchInfo>();
        for (int i = 0; i < vTouchContain.count; i++)
        {
            TouchInfo touchInfo = vTouchContain[i];
            if (touchInfo.touchType == 2)
            {
                v_tempTouch.push(touchInfo);
            }
        }
        return v_tempTouch.vValuesArray;
    }
    public TouchInfo[] getTouchList() {
        return vTouchContain.vValuesArray;
    }
    /// <summary>
    /// A raycast candidate: the object hit, the hit data, and the depth NGUI computes for it, used
    /// to sort overlapping hits.
    /// </summary>
    struct DepthEntry
    {
        public int depth;
        public RaycastHit hit;
        public GameObject go;
    }
    /// <summary>
    /// The z = 0 plane. Rays from 2D cameras are cut against it to get the point tested for 2D
    /// colliders.
    /// </summary>
    static Plane m2DPlane = new Plane(Vector3.back, 0f);
    /// <summary>
    /// One static buffer shared by every 2D query, so each OverlapPointNonAlloc call reports at
    /// most ten colliders.
    /// </summary>
    static Collider2D[] gCollider2Ds = new Collider2D[10];
    static BetterList<DepthEntry>.CompareFunc mx;
    static BetterList<DepthEntry>.CompareFunc my;
    /// <summary>
    /// Walks from the nearest UIPanel up through its parent panels and rejects the hit if any of
    /// them clips the hit point.
    /// </summary>
    static bool IsVisible(ref DepthEntry de)
    {
        for (UIPanel p = NGUITools.FindInParents<UIPanel>(de.go); p != null; p = p.parentPanel)
        {
            if (!p.IsVisible(de.hit.point)) return false;
        }
        return true;
    }
    static bool IsVisible(Vector3 worldPoint, GameObject go)
    {
        for (UIPanel p = NGUITools.FindInParents<UIPanel>(go); p != null; p = p.parentPanel)
        {
            if (!p.IsVisible(worldPoint)) return false;
        }
        return true;
    }
    /// <summary>
    /// Tries each enabled, active UICamera in list order and returns the first object it picks, or
    /// null if none. worldPos is written for every camera tried, so afterwards it holds the
    /// conversion from the last camera reached. pickPos is written only when something is hit.
    /// </summary>
    public static GameObject onRayCast(Vector3 inPos, ref Vector3 worldPos, ref Vector3 pickPos)
    {
        GameObject rObj = null;
        for (int i = 0; i < UICamera.list.size; i++)
        {
            UICamera uiCamera = UICamera.list.buffer[i];
            if (!uiCamera.enabled || !NGUITools.GetActive(uiCamera.gameObject)) continue;
            Camera cameraObject = uiCamera.cachedCamera;
            Vector3 mousePos = cameraObject.ScreenToViewportPoint(inPos);
            worldPos = cameraObject.ScreenToWorldPoint(inPos);

            // Skips a camera when the point gives NaN viewport coordinates or falls outside its
            // 0–1 viewport.
            if (float.IsNaN(mousePos.x)
                || float.IsNaN(mousePos.y)) continue;
            if (mousePos.x < 0f || mousePos.x > 1f
                || mousePos.y < 0f || mousePos.y > 1f) continue;

            Ray ray = cameraObject.ScreenPointToRay(inPos);
            // Only layers that the camera renders and that the UICamera accepts events from can be
            // hit.
            int mask = cameraObject.cullingMask & (int)uiCamera.eventReceiverMask;
            // Ray length falls back to the clip range when rangeDistance is not positive; e.g.
            // near 0.3 and far 1000 give 999.7.
            float dist = uiCamera.rangeDistance > 0f ? uiCamera.rangeDistance : (cameraObject.farClipPlane - cameraObject.nearClipPlane);

            if (uiCamera.eventType == UICamera.EventType.World_3D)
            {
                RaycastHit rhit;
                if (Physics.Raycast(ray, out rhit, dist, mask)) {
                    pickPos = rhit.point;
                    return rhit.collider.gameObject;
                }
            }
            else if (uiCamera.eventType == UICamera.EventType.UI_3D)
            {
                RaycastHit[] hit = Physics.RaycastAll(ray, dist, mask);
                BetterList<DepthEntry> depth = new BetterList<DepthEntry>();
                // With several hits, drops invisible widgets, hits rejected by a widget's
                // hitCheck, objects whose parent UIRect has alpha below 0.001, and hits whose NGUI
                // depth is int.MaxValue. The rest are sorted so the highest depth comes first.
                if (hit.Length > 1)
                {
                    for (int n = 0; n < hit.Length; n++)
                    {
                        GameObject go = hit[n].collider.gameObject;
                        
                        UIWidget w = go.GetComponent<UIWidget>();
                        if (w != null)
                        {
                            if (!w.isVisible) continue;
                            if (w.hitCheck != null && !w.hitCheck(hit[n].point)) continue;
                        }
                        else
                        {
                            UIRect rect = NGUITools.FindInParents<UIRect>(go);
                            if (rect != null && rect.finalAlpha < 0.001f) continue;
                        }

                        DepthEntry entry = default(DepthEntry);
                        entry.depth = NGUITools.CalculateRaycastDepth(go);
                        if (entry.depth != int.MaxValue)
                        {
                            entry.hit = hit[n];
                            entry.go = hit[n].collider.gameObject;
                            depth.Add(entry);
                        }
                    }

                    depth.Sort(delegate (DepthEntry r1, DepthEntry r2) { return r2.depth.CompareTo(r1.depth); });

                    // The first candidate, highest depth first, that survives panel clipping wins.
                    for (int n = 0; n < depth.size; ++n)
                    {
                        if (IsVisible(ref depth.buffer[n]))
                        {
                            pickPos = depth[n].hit.point;
                            return depth[n].go;
                        }
                    }
                    depth.Clear();
                }
                else if (hit.Length == 1)
                {
                    GameObject go = hit[0].collider.gameObject;
                    UIWidget w = go.GetComponent<UIWidget>();
                    if (w != null)
                    {
                        // Inside the single-hit branch, continue moves on to the next camera, so a
                        // rejected hit makes the search try the remaining cameras.
                        if (!w.isVisible) continue;
                        if (w.hitCheck != null && !w.hitCheck(hit[0].point)) continue;
                    }
                    else
                    {
                        UIRect rect = NGUITools.FindInParents<UIRect>(go);
                        if (rect != null && rect.finalAlpha < 0.001f) continue;
                    }

                    if (IsVisible(hit[0].point, hit[0].collider.gameObject))
                    {
                        pickPos = hit[0].point;
                        return hit[0].collider.gameObject;
                    }
                }
            }
            else if(uiCamera.eventType == UICamera.EventType.World_2D)
            {
                // dist is replaced by the distance to the z = 0 plane. The first collider
                // overlapping that point is picked, with no depth ordering.
                if (m2DPlane.Raycast(ray, out dist))
                {
                    Vector3 point = ray.GetPoint(dist);
                    Collider2D col = null;
                    int tempCount = Physics2D.OverlapPointNonAlloc(point, gCollider2Ds, mask);
                    col = tempCount > 0 ? gCollider2Ds[0] : null;
                    if (col)
                    {
                        pickPos = point;
                        return col.gameObject;
                    }
                }
            }
            else if (uiCamera.eventType == UICamera.EventType.UI_2D)
            {
                // Collects up to count overlapping 2D colliders at the plane point, filters them
                // the same way as the UI_3D case, and sorts them by NGUI depth, highest first.
                if (m2DPlane.Raycast(ray, out dist))
                {
                    Vector3 point = ray.GetPoint(dist);
                    int count = Physics2D.OverlapPointNonAlloc(point, gCollider2Ds, mask);
                    Collider2D[] cols = gCollider2Ds;
                    BetterList<DepthEntry> depth = new BetterList<DepthEntry>();
                    DepthEntry entry = default(DepthEntry);
                    if (cols.Length > 1)
                    {
                        for ( int n = 0; n < count; n++)
                        {
                            GameObject go = cols[n].gameObject;

                            UIWidget w = go.GetComponent<UIWidget>();
                            if (w != null)
                            {
                                if (!w.isVisible) continue;
                                if (w.hitCheck != null && !w.hitCheck(point)) continue;
                            }
                            else
                            {
                                UIRect rect = NGUITools.FindInParents<UIRect>(go);
                                if (rect != null && rect.finalAlpha < 0.001f) continue;
                            }

                            entry.depth = NGUITools.CalculateRaycastDepth(go);
                            // entry is reused across iterations; every candidate stores the same
                            // plane point, so the panel clipping check tests that point.
                            entry.hit.point = point;
                            if (entry.depth != int.MaxValue)
                            {
                                entry.go = go;
                                depth.Add(entry);
                            }
                        }

                        depth.Sort(delegate (DepthEntry r1, DepthEntry r2) { return r2.depth.CompareTo(r1.depth); });

                        for (int n = 0; n < depth.size; ++n)
                        {
                            if (IsVisible(ref depth.buffer[n]))
                            {
                                pickPos = depth[n].hit.point;
                                return depth[n].go;
                            }
                        }
                        depth.Clear();
                    }
                    else if (cols.Length == 1)
                    {
                        GameObject go = cols[0].gameObject;
                        UIWidget w = go.GetComponent<UIWidget>();
                        if (w != null)
                        {
                            if (!w.isVisible) continue;
                            if (w.hitCheck != null && !w.hitCheck(point)) continue;
                        }
                        else
                        {
                            UIRect rect = NGUITools.FindInParents<UIRect>(go);
                            if (rect != null && rect.finalAlpha < 0.001f) continue;
                        }

                        if (IsVisible(point, go))
                        {
                            pickPos = point;
                            return go;
                        }
                    }
                }
            }
        }
        return rObj;
    }
}
