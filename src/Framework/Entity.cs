/*
 * Base behaviour for game objects. Awake calls init, which registers the object with LayerMgr,
 * runs the pushGameData hook and attaches it under its layer. OnDestroy calls destroy, which runs
 * removeGameData and hands back any touch registration. Subclasses fill the empty hooks for layer
 * entry and exit, per-tick updates from the layer, the back key and resource loading. Each
 * instance takes a fresh id at construction, and its draw order is set by writing the transform's
 * z from its sort type and its height on screen.
 */
using System.Collections;
using UnityEngine;

// The base of the game's objects: joins LayerMgr when made, listens to game data, receives layer ticks.
public class Entity : MonoBehaviour, IIdentity, IDisposable
{
    /// <summary>
    /// Picks the z band: with z -1 against 1, top draws in front of low.
    /// </summary>
    public enum SortType
    {
        low,
        top,
    }

    /// <summary>
    /// Top centers on z -1 and low on z 1, and each world unit of y adds 0.001. The bands stay
    /// apart only while the y values in play span less than 2000 units.
    /// </summary>
    private const float gZTop = -1.0f;
    private const float gZLow = 1.0f;
    private const float gZPerY = 0.001f;

    protected define.EntityType vType = define.EntityType.none;
    protected Bounds vRendererBounds = new Bounds();

    /// <summary>
    /// Drawn once at construction from sIdentity's counter, which grows by one on each read.
    /// </summary>
    private readonly ulong vIdentity = sIdentity.identity;
    private bool vUseLayer = true;
    private bool vIsLockTransform = false;
    private SortType vSortType = SortType.low;
    /// <summary>
    /// Set by pushTouchRegistry and handed back to TouchMgr in destroy.
    /// </summary>
    private TouchMgr.TouchRegistry vTouchRegistry = null;

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 선언 부분.

    //-------------------------------------------------------------------
    public Entity()
    {
    }

    //-------------------------------------------------------------------
    public virtual void Awake()
    {
        // Unity calls this when the object wakes. An override of Awake or init must call the base,
        // or the entity never reaches LayerMgr or its data hook.
        init();
    }

    //-------------------------------------------------------------------
    public virtual void OnDestroy()
    {
        // Runs destroy, so the game data and touch registrations go away with the object.
        destroy();
    }

    //-------------------------------------------------------------------
    public virtual void Update()
    {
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
    public virtual void OnApplicationFocus(bool _FocusStatus)
    {
    }

    //-------------------------------------------------------------------
    public virtual void OnApplicationPause(bool _PauseStatus)
    {
    }

    //-------------------------------------------------------------------
    // joins the layer (from the next LateUpdate) and its data
    public virtual void init()
    {
        // LayerMgr.push is called first, then the data hook, then setLayer. pushGameData overrides
        // therefore run after the push.
        SingletonObject<LayerMgr>.instance.push(this);
        pushGameData();
        setLayer();
    }

    //-------------------------------------------------------------------
    public virtual void destroy()
    {
        removeGameData();
        // Cleared after removal, so a second destroy does not hand the same registration back
        // again.
        if (vTouchRegistry != null)
        {
            SingletonObject<TouchMgr>.instance.removeRegistry(vTouchRegistry);
            vTouchRegistry = null;
        }
    }

    //-------------------------------------------------------------------
    public virtual void Dispose()
    {
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // layer

    //-------------------------------------------------------------------
    public virtual void pushGameData()
    {
    }

    //-------------------------------------------------------------------
    public virtual void removeGameData()
    {
    }

    //-------------------------------------------------------------------
    // the moment it enters the layer
    public virtual void enterLayer()
    {
    }

    //-------------------------------------------------------------------
    // the moment it leaves the layer
    public virtual void outLayer()
    {
    }

    //-------------------------------------------------------------------
    // places it under its layer
    public virtual void setLayer()
    {
        // A subclass can override this to place itself elsewhere; init calls it last.
        SingletonObject<LayerMgr>.instance.attach(this);
    }

    //-------------------------------------------------------------------
    public virtual void onUpdateFromLayer()
    {
    }

    //-------------------------------------------------------------------
    public virtual void onLateUpdateFromLayer()
    {
    }

    //-------------------------------------------------------------------
    // the back key: true when it was used
    public virtual bool onBackPressed()
    {
        // The base entity never consumes the back key.
        return false;
    }

    //-------------------------------------------------------------------
    // a tween on the object finished
    public virtual void OnFinished()
    {
    }

    //-------------------------------------------------------------------
    public virtual IEnumerator loadResouce()
    {
        // Loads nothing by default; subclasses yield their loading steps here.
        yield break;
    }

    //-------------------------------------------------------------------
    public void startLoadResouce()
    {
        // Runs as a coroutine on this object, so it stops if the GameObject is deactivated or
        // destroyed.
        StartCoroutine(loadResouce());
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // values

    //-------------------------------------------------------------------
    public ulong identity
    {
        get { return vIdentity; }
    }

    //-------------------------------------------------------------------
    public define.EntityType p_Type
    {
        // Stays none unless a subclass sets vType.
        get { return vType; }
    }

    //-------------------------------------------------------------------
    // false: the layer leaves it alive when it is removed (its pool keeps it)
    public bool useLayer
    {
        get { return vUseLayer; }
        set { vUseLayer = value; }
    }

    //-------------------------------------------------------------------
    // true: keeps its world position when placed under its layer
    public bool p_isLockTransform
    {
        get { return vIsLockTransform; }
        set { vIsLockTransform = value; }
    }

    //-------------------------------------------------------------------
    public SortType sortType
    {
        get { return vSortType; }
        set { vSortType = value; }
    }

    //-------------------------------------------------------------------
    // the bounds of every renderer under it
    public virtual Bounds rendererBounds
    {
        get
        {
            // Rebuilt on every read, starting from a zero-size box at the object's position. The
            // field only keeps the last result.
            vRendererBounds = new Bounds(transform.position, Vector3.zero);
            sFunction.getBoundsEncapsulate(gameObject, ref vRendererBounds);
            return vRendererBounds;
        }
    }

    //-------------------------------------------------------------------
    public Vector3[] rendererConner
    {
        // Reads rendererBounds first, so each call walks the renderers again.
        get { return sFunction.getBoundConner(rendererBounds); }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // game data and touch

    //-------------------------------------------------------------------
    protected void conectGameData(define.GameDataType _type)
    {
        // Registers this entity with GameDataMgr under that type. destroy runs removeGameData,
        // which is where a matching disconectGameData fits.
        SingletonObject<GameDataMgr>.instance.conectGameData(_type, this);
    }

    //-------------------------------------------------------------------
    protected void disconectGameData(define.GameDataType _type)
    {
        SingletonObject<GameDataMgr>.instance.disconectGameData(_type, this);
    }

    //-------------------------------------------------------------------
    protected void pushTouchRegistry(GameObject _target, TouchMgr.ITouchEvent _caller)
    {
        // The returned registration is kept so destroy can remove it from TouchMgr.
        vTouchRegistry = SingletonObject<TouchMgr>.instance.pushRegistry(_target, _caller);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // draw order: a smaller z is nearer the camera

    //-------------------------------------------------------------------
    public void updateSort()
    {
        updateSort(0.0f);
    }

    //-------------------------------------------------------------------
    // by its sort type, then lower on the screen in front
    public void updateSort(float _offset)
    {
        // Example: a low entity at y 200 gets z 1 + 0.2 = 1.2, and a top one at y 200 gets -0.8. A
        // low entity at y 100 gets 1.1 and so draws in front of the first.
        setZ((vSortType == SortType.top ? gZTop : gZLow) + transform.position.y * gZPerY + _offset);
    }

    //-------------------------------------------------------------------
    public void zAxisTop()
    {
        zAxisTop(0.0f);
    }

    //-------------------------------------------------------------------
    public void zAxisTop(float _offset)
    {
        // Height is ignored here, so zAxisTop entities are told apart only by _offset.
        setZ(gZTop + _offset);
    }

    //-------------------------------------------------------------------
    public void zAxisLow()
    {
        zAxisLow(0.0f);
    }

    //-------------------------------------------------------------------
    public void zAxisLow(float _offset)
    {
        // Like zAxisTop, this uses a flat z, with no y term, in the low band.
        setZ(gZLow + _offset);
    }

    //-------------------------------------------------------------------
    private void setZ(float _z)
    {
        // The position is a struct copy: z is changed on the copy and written back, since
        // assigning transform.position.z directly does not compile.
        Vector3 kPosition = transform.position;
        kPosition.z = _z;
        transform.position = kPosition;
    }

    //-------------------------------------------------------------------
    // the shader intensity of its sprites (and of its children's)
    public void setIntensity(float _value, bool _isChildren)
    {
        // GetComponentsInChildren also returns this object's own renderers, and by default it
        // skips inactive children.
        SpriteRenderer[] kRenderers = _isChildren ? GetComponentsInChildren<SpriteRenderer>() : GetComponents<SpriteRenderer>();
        foreach (SpriteRenderer kRenderer in kRenderers)
        {
            sFunction.setShaderIntensity(kRenderer, _value);
        }
    }
}
