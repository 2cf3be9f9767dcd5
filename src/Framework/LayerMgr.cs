using UnityEngine;

// Keeps the entities shown in the UI and world layers: a pushed entity is listed at once and enters
// in LateUpdate (shown, then enterLayer), a removed one leaves there (outLayer); every frame ticks the entered ones,
// hidden or not (onUpdateFromLayer / onLateUpdateFromLayer), and a scene change takes its entities away: an entity
// belongs to the scene it was first pushed in, so what a pool keeps stays its scene's.
// A dialog box enters as soon as it is pushed, so the texts its create sets after loading stand.
// The back key is offered to the entered entities, the newest first, until one uses it.
// Holds the UI and world cameras with their audio listeners.
public class LayerMgr : SingletonObject<LayerMgr>
{
    /// <summary>
    /// Entities of these types go under the world root in attach; every other type goes under the
    /// UI root.
    /// </summary>
    private static readonly define.EntityType[] gWorldTypes = {
        define.EntityType.stagemgr, define.EntityType.gameresourcemgr, define.EntityType.gamecollidermgr,
        define.EntityType.stage, define.EntityType.block, define.EntityType.unit, define.EntityType.effect, define.EntityType.fever,
    };
    /// <summary>
    /// Only these types skip the change queue when pushed.
    /// </summary>
    private static readonly define.EntityType[] gBoxTypes = {
        define.EntityType.okbox, define.EntityType.yes_or_no_box, define.EntityType.selectbox,
    };

    private Transform vUIRoot = null;
    private Transform vWorldRoot = null;
    private Camera vUICamera = null;
    private Camera vWorldCamera = null;

    /// <summary>
    /// Every pushed entity, entered or not, in push order; getEntityList reads this.
    /// </summary>
    private sg.Vector<Entity> vEntities = new sg.Vector<Entity>();
    /// <summary>
    /// The entities that have entered, oldest first; updates and the back key walk only these.
    /// </summary>
    private sg.Vector<Entity> vEntered = new sg.Vector<Entity>();
    /// <summary>
    /// Entity identity to the scene it was first pushed in, or null when there was no install
    /// object then.
    /// </summary>
    private sg.Map<ulong, SceneLoader> vEntityScenes = new sg.Map<ulong, SceneLoader>();
    /// <summary>
    /// vChanges and vChangePushes form one queue of pairs (entity, true for push and false for
    /// remove); they must always be pushed and popped together or the flags shift onto the wrong
    /// entities.
    /// </summary>
    private sg.Vector<Entity> vChanges = new sg.Vector<Entity>();
    private sg.Vector<bool> vChangePushes = new sg.Vector<bool>();

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 선언 부분.

    //-------------------------------------------------------------------
    public virtual void Awake()
    {
        // Screen size in world units; e.g. a height of 1280 at 0.01 per unit gives 12.8, and an
        // orthographic size of half that, 6.4, shows exactly that height.
        float kWidth = sValue.gResolutionWidth * sFunction.getResolusionPerUnits();
        float kHeight = sValue.gResolutionHeight * sFunction.getResolusionPerUnits();

        vUIRoot = createRoot("ui");
        vUICamera = createCamera(vUIRoot, "uicamera", Vector3.zero, kHeight * 0.5f);
        UICamera kUICamera = vUICamera.gameObject.AddComponent<UICamera>();
        kUICamera.eventType = UICamera.EventType.UI_2D;

        // both cameras look at the world's center; the world layer's own origin is the bottom left of the screen
        vWorldRoot = createRoot("world");
        vWorldRoot.localPosition = new Vector3(-kWidth * 0.5f, -kHeight * 0.5f, 0.0f);
        vWorldCamera = createCamera(vWorldRoot, "worldcamera", new Vector3(kWidth * 0.5f, kHeight * 0.5f, 0.0f), kHeight * 0.5f);

        SingletonObject<SoundMgr>.instance.loadInfo(vUICamera.GetComponent<AudioListener>(), vWorldCamera.GetComponent<AudioListener>());
    }

    //-------------------------------------------------------------------
    public virtual void Update()
    {
        // The back key is handled before the frame's updates.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            onBackPressed();
        }
        foreach (Entity kEntity in vEntered.vValuesArray)
        {
            // A destroyed entity still in the list compares equal to null in Unity and is skipped.
            if (kEntity != null)
            {
                kEntity.onUpdateFromLayer();
            }
        }
    }

    //-------------------------------------------------------------------
    public virtual void LateUpdate()
    {
        foreach (Entity kEntity in vEntered.vValuesArray)
        {
            if (kEntity != null)
            {
                kEntity.onLateUpdateFromLayer();
            }
        }
        // Changes are applied after every late update, so an entity pushed this frame gets its
        // first onUpdateFromLayer next frame, and one removed this frame was still updated.
        updateLayer();
    }

    //-------------------------------------------------------------------
    public Camera p_UICamera
    {
        get { return vUICamera; }
    }

    //-------------------------------------------------------------------
    public Camera p_WorldCamera
    {
        get { return vWorldCamera; }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 처리 부분.

    //-------------------------------------------------------------------
    public void push(Entity _entity)
    {
        // Pushing an entity that is already listed adds no second entry; it is still queued, and
        // enterEntity ignores it once entered.
        if (vEntities.vContainPtr.Contains(_entity) == false)
        {
            vEntities.push(_entity);
        }
        if (vEntityScenes.isExist(_entity.identity) == false)
        {
            // With no install object the entity gets no scene, so only allRemoveResource(null)
            // takes it away.
            vEntityScenes.push(_entity.identity, sValue.gInstallObject != null ? sValue.gInstallObject.p_SceneLoader : null);
        }
        if (System.Array.IndexOf(gBoxTypes, _entity.p_Type) >= 0)
        {
            enterEntity(_entity);
            return;
        }
        vChanges.push(_entity);
        vChangePushes.push(true);
    }

    //-------------------------------------------------------------------
    public void remove(Entity _entity)
    {
        // A removal is queued behind any pending push of the same entity, so a push and then a
        // remove in one frame enter it and then take it out.
        vChanges.push(_entity);
        vChangePushes.push(false);
    }

    //-------------------------------------------------------------------
    // the listed entities of a type, in the order they came
    public sg.Vector<Entity> getEntityList(define.EntityType _type)
    {
        sg.Vector<Entity> kList = new sg.Vector<Entity>();
        // This includes entities pushed this frame that have not entered yet.
        foreach (Entity kEntity in vEntities.vContainPtr)
        {
            if (kEntity != null && kEntity.p_Type == _type)
            {
                kList.push(kEntity);
            }
        }
        return kList;
    }

    //-------------------------------------------------------------------
    // takes every entity off the layers now
    public void allRemoveResource()
    {
        allRemoveResource(null);
    }

    //-------------------------------------------------------------------
    // takes the entities of one scene (or all, for null) off the layers now, newest first
    public void allRemoveResource(SceneLoader _scene)
    {
        // Pending changes go first, so queued pushes have entered and can be taken out, and queued
        // removals are done.
        updateLayer();

        Entity[] kEntities = vEntered.vValuesArray;
        for (int i = kEntities.Length - 1; i >= 0; --i)
        {
            Entity kEntity = kEntities[i];
            // kEntity == null is tested first, so identity is never read from a missing entity.
            if (kEntity == null || _scene == null || vEntityScenes.get(kEntity.identity) == _scene)
            {
                outEntity(kEntity);
            }
        }
    }

    //-------------------------------------------------------------------
    // puts the entity under its layer's root
    public void attach(Entity _entity)
    {
        Transform kRoot = System.Array.IndexOf(gWorldTypes, _entity.p_Type) >= 0 ? vWorldRoot : vUIRoot;
        // An entity that already has a parent is left where it is.
        if (_entity.transform.parent == null)
        {
            // p_isLockTransform is worldPositionStays: true keeps its world position, false keeps
            // its local position, rotation and scale.
            _entity.transform.SetParent(kRoot, _entity.p_isLockTransform);
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////

    //-------------------------------------------------------------------
    private void onBackPressed()
    {
        Entity[] kEntities = vEntered.vValuesArray;
        for (int i = kEntities.Length - 1; i >= 0; --i)
        {
            // The first entity that reports the key as used ends the search; older ones never see
            // it.
            if (kEntities[i] != null && kEntities[i].onBackPressed())
            {
                return;
            }
        }
    }

    //-------------------------------------------------------------------
    private void updateLayer()
    {
        while (vChanges.count > 0)
        {
            // Changes are applied in the order they were queued.
            Entity kEntity = vChanges.frontPop();
            bool kIsPush = vChangePushes.frontPop();
            if (kEntity == null)
            {
                continue;
            }
            if (kIsPush)
            {
                enterEntity(kEntity);
            }
            else if (vEntities.remove(kEntity) && vEntered.vContainPtr.Contains(kEntity) == false && kEntity.useLayer)
            {
                // Reached for an entity that was listed but never entered: it is destroyed without
                // outLayer.
                vEntityScenes.remove(kEntity.identity);
                Object.Destroy(kEntity.gameObject);
            }
            else if (vEntered.vContainPtr.Contains(kEntity))
            {
                // vEntities.remove in the test above has already unlisted it, since that call runs
                // for every removal.
                outEntity(kEntity);
            }
        }
    }

    //-------------------------------------------------------------------
    // an entity its owner keeps (useLayer false) does not enter
    private void enterEntity(Entity _entity)
    {
        if (_entity.useLayer == false)
        {
            // It is also taken off the list, so getEntityList no longer returns it.
            vEntities.remove(_entity);
            return;
        }
        // An entity taken off the list before its queued push ran does not enter.
        if (vEntered.vContainPtr.Contains(_entity) || vEntities.vContainPtr.Contains(_entity) == false)
        {
            return;
        }
        vEntered.push(_entity);
        // Attached and shown before enterLayer, so enterLayer runs on an active object under its
        // root.
        attach(_entity);
        _entity.gameObject.SetActive(true);
        _entity.enterLayer();
    }

    //-------------------------------------------------------------------
    // a removed entity is destroyed unless it is kept by its owner (useLayer false)
    private void outEntity(Entity _entity)
    {
        // Both lists are cleared before the null test, so a destroyed entity leaves them too.
        vEntities.remove(_entity);
        vEntered.remove(_entity);
        if (_entity == null)
        {
            return;
        }
        // outLayer runs before Destroy, which Unity carries out at the end of the frame.
        _entity.outLayer();
        if (_entity.useLayer)
        {
            vEntityScenes.remove(_entity.identity);
            Object.Destroy(_entity.gameObject);
        }
    }

    //-------------------------------------------------------------------
    private Transform createRoot(string _name)
    {
        GameObject kRoot = new GameObject(_name);
        // false keeps the root at the manager's local origin.
        kRoot.transform.SetParent(transform, false);
        return kRoot.transform;
    }

    //-------------------------------------------------------------------
    private static Camera createCamera(Transform _root, string _name, Vector3 _position, float _size)
    {
        GameObject kObject = new GameObject(_name);
        kObject.transform.SetParent(_root, false);
        // A z of -10 puts the camera in front of content at z 0, which it looks at along +z.
        kObject.transform.localPosition = new Vector3(_position.x, _position.y, -10.0f);
        kObject.AddComponent<AudioListener>();
        Camera kCamera = kObject.AddComponent<Camera>();
        kCamera.orthographic = true;
        // Half the visible height in world units.
        kCamera.orthographicSize = _size;
        return kCamera;
    }
}
