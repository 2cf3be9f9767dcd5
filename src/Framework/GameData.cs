// The base of the game's data (static, save, in-game): load hooks, and listeners that read the data
// and hear of its writes at the next update (GameDataMgr's LateUpdate), once the change is whole.
public class GameData
{
    /// <summary>
    /// Left at its default by the base class; subclasses set it.
    /// </summary>
    protected define.GameDataType vDataType;
    /// <summary>
    /// Created in the constructor and released in destroy.
    /// </summary>
    protected SqliteProperty vDataBase = null;

    /// <summary>
    /// Connected listeners, keyed by identity. Writes reach each one that implements
    /// IDataInfomation.
    /// </summary>
    private sg.Map<ulong, IIdentity> vListeners = new sg.Map<ulong, IIdentity>();
    /// <summary>
    /// Listeners waiting for their first read at the next gameDataUpDate.
    /// </summary>
    private sg.Vector<IIdentity> vNewListeners = new sg.Vector<IIdentity>();
    /// <summary>
    /// Set by write and cleared in gameDataUpDate, so writes between updates are merged. Example:
    /// three write calls before an update reach each listener once.
    /// </summary>
    private bool vIsWrite = false;

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 선언 부분.

    //-------------------------------------------------------------------
    public GameData()
    {
        vDataBase = new SqliteProperty();
        // Called from the base constructor, so an override runs before the subclass constructor
        // body.
        init();
    }

    //-------------------------------------------------------------------
    public virtual void init()
    {
    }

    //-------------------------------------------------------------------
    public virtual void destroy()
    {
        vListeners.allRemove();
        vNewListeners.allRemove();
        if (vDataBase != null)
        {
            vDataBase.destroy();
            vDataBase = null;
        }
    }

    //-------------------------------------------------------------------
    public define.GameDataType p_DataType
    {
        get { return vDataType; }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 처리 부분.

    //-------------------------------------------------------------------
    // a listener connected since the last update reads the data; a write reaches every listener
    public virtual void gameDataUpDate()
    {
        // A listener removed between push and this update is dropped without a read, because it is
        // no longer in vListeners.
        IIdentity kNew = vNewListeners.frontPop();
        while (kNew != null)
        {
            IDataInfomation kInfomation = kNew as IDataInfomation;
            if (kInfomation != null && vListeners.isExist(kNew.identity))
            {
                kInfomation.readFromDataInfomation(this);
            }
            kNew = vNewListeners.frontPop();
        }
        if (vIsWrite)
        {
            // The flag is cleared before writeData, so a write made by a listener during its
            // update is handled at the next update.
            vIsWrite = false;
            writeData();
        }
    }

    //-------------------------------------------------------------------
    public virtual void onPause(bool _value)
    {
    }

    //-------------------------------------------------------------------
    public virtual void onResume(bool _value)
    {
    }

    //-------------------------------------------------------------------
    public virtual void loadDataBase()
    {
    }

    //-------------------------------------------------------------------
    public virtual void loadFromDatabase(GameDataMgr _gameDataMgr)
    {
    }

    //-------------------------------------------------------------------
    // connects a listener; it reads the data at the next update
    public void push(IIdentity _source)
    {
        vListeners.push(_source.identity, _source);
        vNewListeners.push(_source);
    }

    //-------------------------------------------------------------------
    public void remove(IIdentity _source)
    {
        // Only the main register changes; a pending first read is then skipped by the check in
        // gameDataUpDate.
        vListeners.remove(_source.identity);
    }

    //-------------------------------------------------------------------
    // the data changed
    public void write()
    {
        vIsWrite = true;
    }

    //-------------------------------------------------------------------
    protected virtual void writeData()
    {
        // Listeners that do not implement IDataInfomation stay connected but are never called.
        foreach (IIdentity kSource in vListeners.vValuesArray)
        {
            IDataInfomation kInfomation = kSource as IDataInfomation;
            if (kInfomation != null)
            {
                kInfomation.updateFromDataInfomation(this);
            }
        }
    }
}
