/*
 * Drives a scrolling list of achievements laid out four to a row. onLoadEmptyItem creates twenty
 * slot prefabs, collects every static achievement whose idx is nonzero into vAchievements, and
 * sets the row count from how many there are. enterItem, given a row index and its slot, hands
 * that row's four achievements to the slot in order. outItem calls the slot's onFinish. The entity
 * subscribes to SaveInfomation while its game data is pushed, but both data callbacks take no
 * action for that type.
 */
using UnityEngine; 

public class E_AchievementScroll : EntityScroll,IDataInfomation
{
	//-----------------------------------------------------------------------
	// local
	//-----------------------------------------------------------------------

	private sg.Vector<Integration.Unit> vUnits = new sg.Vector<Integration.Unit>();						// unit 정보
	/// <summary>
	/// Flat list built in onLoadEmptyItem; enterItem reads it by row * 4 + column, so list order
	/// decides where each achievement appears.
	/// </summary>
	private sg.Vector<staticData.achievements> vAchievements = new sg.Vector<staticData.achievements>();

	//-----------------------------------------------------------------------
	// constructor
	//-----------------------------------------------------------------------

	public E_AchievementScroll() {}

	//-----------------------------------------------------------------------
	// constructors
	//-----------------------------------------------------------------------

	public override void init ()
	{
		// vType is assigned before base.init runs, the same order the other screens here use.
		vType	= define.EntityType.achievementscroll;
		
		base.init();
	}

	//-----------------------------------------------------------------------
	//
	//-----------------------------------------------------------------------
	public override void pushGameData ()
	{
		base.pushGameData ();
		// Subscribes to SaveInfomation after the base push; removeGameData drops it after the base
		// removal.
		conectGameData (define.GameDataType.SaveInfomation);
	}
	
	public override void removeGameData ()
	{
		base.removeGameData ();
		disconectGameData (define.GameDataType.SaveInfomation);
	}

	//-----------------------------------------------------------------------
	//
	//-----------------------------------------------------------------------

	public override void enterLayer()
	{
		// onStart runs before the base entry logic.
		onStart ();
		base.enterLayer ();
	}
	
	//-----------------------------------------------------------------------
	//
	//-----------------------------------------------------------------------
	public override void outLayer()
	{
		base.outLayer ();
	}
	
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void pressedClose()
    {
       
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    protected override void enterItem (int _index, EntityScrollSlot _item)
    {
        // A row whose object has no E_AchievementSlot component is left untouched.
        E_AchievementSlot _slot = _item.GetComponent<E_AchievementSlot>();

        if (null != _slot)
        {
            // Row _index covers positions _index*4 through _index*4+3, so row 2 reads 8, 9, 10 and
            // 11. Each entry goes to onParser in turn, and the slot fills its buttons in the order
            // the entries arrive.
            for (int i = _index * 4; i < _index * 4 + 4; i++)
            {
                staticData.achievements _Achievemnents = vAchievements.get(i);
                _slot.onParser(_Achievemnents);
            }
        }
    }
    
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    protected override void outItem (int _index, EntityScrollSlot _item)
    {
        // Lets the slot run its end step when a row leaves; objects without the component are
        // skipped.
        E_AchievementSlot _slot = _item.GetComponent<E_AchievementSlot>();

        if (null != _slot)
        {
            _slot.onFinish();
        }
    }

    //-----------------------------------------------------------------------
	//
	//-----------------------------------------------------------------------
	protected override void onLoadEmptyItem ()
	{
		// Twenty slot objects are created however many achievement rows there turn out to be.
		for (int i = 0; i < 20; ++i)
		{
			GameObject	fileObject = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject> (string.Empty, "achievementui", "achievemenslot", false);
			EntityScrollSlot	slot	= fileObject.GetComponent<EntityScrollSlot>();		
			pushItem (slot);
		}
		// Achievement definitions come from the shared StaticDataInfomation game data.
		StaticDataInfomation _StaticDataInfomation = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);

		foreach (var element in _StaticDataInfomation.achievementses.vContainPtr)
		{
		   // Entries with idx 0 are skipped, so only nonzero ids get a position; the order follows
		   // the container's enumeration.
		   if(element.Value.idx != 0)
           {
               vAchievements.push(element.Value);
           }
		}
        // Row count is the ceiling of count / 4. With 10 achievements, 10 / 4 = 2 plus one row for
        // the remainder of 2 gives 3; with 8 it is exactly 2.
        int value = vAchievements.count/4;
        if (vAchievements.count%4 > 0)
        {
            value = value + 1;
        }
		// p_MaxLine gives the scroll base the number of rows to lay out.
		p_MaxLine		= value;
	}
	//-----------------------------------------------------------------------
	//
	//-----------------------------------------------------------------------
	public override void onReset ()
	{
		base.onReset();
	}
	//-----------------------------------------------------------------------
	// private:
	//-----------------------------------------------------------------------
	
	//-----------------------------------------------------------------------
	//
	//-----------------------------------------------------------------------
	private void onStart()
	{
	}
	
	//-----------------------------------------------------------------------
	//
	//-----------------------------------------------------------------------
	private void onFinish()
	{
	}

    //-----------------------------------------------------------------------
    // IDataInfomation interface:
    //-----------------------------------------------------------------------

    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------

    public void readFromDataInfomation (GameData _GameData)
    {
        // A null GameData returns at once; SaveInfomation matches a case whose branch does
        // nothing.
        if (_GameData == null) return;

        define.GameDataType _DataType = _GameData.p_DataType;

        switch (_DataType)
        {

            case define.GameDataType.SaveInfomation:

            {
            }
                break;
        }
    }

    public void updateFromDataInfomation(GameData _GameData)
    {

        if (_GameData == null) return;
        define.GameDataType _DataType = _GameData.p_DataType;

        switch (_DataType)
        {

            case define.GameDataType.SaveInfomation:
                {
                }
                break;
        }
    }
}
