/*
 * Keeps one GameData object per define.GameDataType and passes Unity lifecycle calls on to each
 * one. Awake creates the map empty. Start fills it with the three data objects and calls
 * loadDataBase on each. LateUpdate calls gameDataUpDate on each every frame, and focus and pause
 * changes are forwarded as onResume and onPause. OnDestroy calls destroy on every entry and drops
 * the map, after which the lookups return null.
 */
using UnityEngine;

public class GameDataMgr : SingletonObject< GameDataMgr >, IUnityBehaviour
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 변수 선언부.

    private sg.MapSafe< define.GameDataType, GameData > vGameDataContain = null;

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 선언 부분.

    //-------------------------------------------------------------------
    public GameDataMgr()
    {

    }

    //-------------------------------------------------------------------
    public virtual void Awake()
    {
        // Only creates the empty map. Entries arrive in Start, so getGameData returns null for
        // every type until Start has run.
        initGameData();
    }

    //-------------------------------------------------------------------
    public virtual void OnDestroy()
    {
        destroyGameData();
    }

    //-------------------------------------------------------------------
    public virtual void Start()
    {
        loadGameData();
    }

    //-------------------------------------------------------------------
    public virtual void Update()
    {
    }

    //-------------------------------------------------------------------
    public virtual void LateUpdate()
    {
        gameDataUpdate();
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

        // The focus flag is passed through unchanged, so onResume also runs, with false, when
        // focus is lost.
        var kElement = vGameDataContain.vContainPtr.GetEnumerator();
        while (kElement.MoveNext())
        {
            kElement.Current.Value.onResume(_FocusStatus);
        }
    }

    //-------------------------------------------------------------------
    public override void OnApplicationPause(bool _PauseStatus)
    {
        base.OnApplicationPause(_PauseStatus);

        var kElement = vGameDataContain.vContainPtr.GetEnumerator();
        while (kElement.MoveNext())
        {
            // onPause receives true when the application pauses and false when it resumes.
            kElement.Current.Value.onPause(_PauseStatus);
        }
    }

    //-------------------------------------------------------------------
    public override void OnApplicationQuit()
    {
        base.OnApplicationQuit();
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 처리 부분.

    //-------------------------------------------------------------------
    private void initGameData()
    {
        vGameDataContain = new sg.MapSafe<define.GameDataType, GameData>();
    }


    //-------------------------------------------------------------------
    private void destroyGameData()
    {
        // Calls each entry's destroy before the map is cleared and set to null.
        var kElement = vGameDataContain.vValues.GetEnumerator();
        while (kElement.MoveNext())
        {
            GameData kGameData = kElement.Current;
            kGameData.destroy();
        }

        vGameDataContain.allRemove();
        vGameDataContain = null;
    }

    //-------------------------------------------------------------------
    private void loadGameData()
    {
        // Keys each type to its own data object. loadDataBase then runs over the filled map.
        vGameDataContain.push(define.GameDataType.StaticDataInfomation, new StaticDataInfomation());
        vGameDataContain.push(define.GameDataType.InGameInfomation, new InGameInfomation());
        vGameDataContain.push(define.GameDataType.SaveInfomation, new SaveInfomation());

        loadDataBase();
    }

    //-------------------------------------------------------------------
    public void loadDataBase()
    {
        var kElement = vGameDataContain.vContainPtr.GetEnumerator();
        while (kElement.MoveNext())
        {
            kElement.Current.Value.loadDataBase();
        }
    }

    /// <summary>
    /// Works like loadDataBase, except that each entry's loadFromDatabase receives this manager.
    /// </summary>
    public void loadFromDatabase()
    {
        var kElement = vGameDataContain.vContainPtr.GetEnumerator();
        while (kElement.MoveNext())
        {
            kElement.Current.Value.loadFromDatabase(this);
        }
    }

    //-------------------------------------------------------------------
    public GameData getGameData(define.GameDataType _Type)
    {
        // The map is null before Awake and after OnDestroy; a lookup then returns null instead of
        // failing.
        if (vGameDataContain == null)
        {
            return null;
        }
        return vGameDataContain.get(_Type);
    }

    //-------------------------------------------------------------------
    public void conectGameData(define.GameDataType _Type, global::IIdentity _Source)
    {
        // An unknown type or a missing map is ignored. Otherwise the source is handed to that data
        // object's push.
        GameData kGameData = getGameData(_Type);
        if (kGameData != null)
        {
            kGameData.push(_Source);
        }
    }

    //-------------------------------------------------------------------
    public void disconectGameData(define.GameDataType _Type, global::IIdentity _Source)
    {
        GameData kGameData = getGameData(_Type);
        if (kGameData != null)
        {
            // Mirrors conectGameData: the source is passed to remove on the matching data object,
            // if there is one.
            kGameData.remove(_Source);
        }
    }

    //-------------------------------------------------------------------
    private void gameDataUpdate()
    {
        // The per-frame update for all entries, run from LateUpdate.
        var kElement = vGameDataContain.vValues.GetEnumerator();

        while (kElement.MoveNext())
        {
            GameData kGameData = kElement.Current;
            kGameData.gameDataUpDate();
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 기타 부분.

    //-------------------------------------------------------------------
    public T getGameData<T>(define.GameDataType _Type) where T : GameData
    {
        if (vGameDataContain == null)
        {
            return null;
        }
        // Returns null when the stored entry is not a T.
        return vGameDataContain.get(_Type) as T;
    }

    //-------------------------------------------------------------------
    public T getGameData<T>() where T : GameData
    {
        if (vGameDataContain == null)
        {
            return null;
        }

        // Searches by class instead of by key. Returns the first value, in the map's enumeration
        // order, that is a T, or null if none is.
        var kElement = vGameDataContain.vContainPtr.GetEnumerator();
        while (kElement.MoveNext())
        {
            T kGameData = kElement.Current.Value as T;
            if (kGameData != null)
            {
                return kGameData;
            }
        }
        return null;
    }
}
