/*
 * Holds the player's saved state as one SaveData tree and moves it to and from a local SQLite file
 * through a SaveStream record that carries it as a single string. On load, loadFromDatabase reads
 * the stream, streamToSaveData rebuilds SaveData, and onFirstLoad seeds a new profile and applies
 * the sound option. On destroy or onSave, saveDataBase serializes SaveData back into the stream
 * and saves it. The other partial files of this class read and change fields of vSaveData, so that
 * object is the state they all share.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class SaveInfomation : GameData
{
    /// <summary>
    /// Counter behind createBuyIndex; it starts at zero, so the first index handed out is 1.
    /// </summary>
    static private ulong gBuyIndex = 0;
    static public ulong createBuyIndex
    {
        // Pre-increments, so each read returns a value one higher than the last, and reading twice
        // uses up two indices.
        get{ return ++gBuyIndex; }
    }
    /// <summary>
    /// Write-only setter that can only raise the counter: assigning 5 when it holds 3 makes it 5,
    /// while assigning 2 leaves it at 3. Later createBuyIndex results therefore stay above any
    /// value passed in.
    /// </summary>
    static private ulong updateBuyIndex
    {
        set
        { 
            if (value > gBuyIndex)
                gBuyIndex = value; 
        }
    }

	public class Unit
	{
		public ulong unitIdx = 0;
		public ulong level = 0;
	}
    public class Item
    {
        public ulong itemIdx = 0;
        public ulong count = 0;
        public ulong level = 1;
    }
	/// <summary>
	/// Records one cooldown by configuration key, with start and end times that pushCooltimeItem
	/// sets in UTC; MinValue means the time is not set.
	/// </summary>
	public class CooltimeItem
	{
		public string cooltimeItem = string.Empty;
		public DateTime cooltimeStart = DateTime.MinValue;
		public DateTime cooltimeEnd = DateTime.MinValue;
	}

	public class User
	{
        public ulong gold = 0;
        public ulong cash = 0;

        public ulong stone1 = 0;
        public ulong stone2 = 0;
        public ulong stone3 = 0;
        public ulong stone4 = 0;

        public ulong selectItemIdx = 0;
        /// <summary>
        /// Defaults to 1, the same unit index that onFirstLoad creates for a new profile.
        /// </summary>
        public ulong selectUnitIdx = 1;
	}
    public class Option
    {
        public bool sound = true;
        public bool vibator = true;
    }
    public class Achievement
    {
        public ulong highCombo = 0;
        public double highPlayTime = 0;
        public double cumulativePlayTime = 0;
        public ulong countStrengthen = 0;
        public ulong haveGold = 0;
        public ulong countPaymentInApp = 0;
        public ulong useGold = 0;
        public ulong countPaymentCharacter = 0;
    }
    public class Upgrade
    {
        public ulong type = 0;
        public ulong grade = 1;
    }
    public class CouponReward
    {
        public bool usedCoupon = false;
    }

    /// <summary>
    /// Scratch list that removeCooltimeItem reuses on every call to rebuild cooltimeItems.
    /// </summary>
    private sg.Vector<SaveInfomation.CooltimeItem> vTempCooltimeItem = new sg.Vector<SaveInfomation.CooltimeItem>(); 
    /// <summary>
    /// Current save state. streamToSaveData and onReciverGameDataLoad replace this whole object, so
    /// a list taken from it earlier goes stale after a load.
    /// </summary>
    private SaveInfomation.SaveData vSaveData = new SaveInfomation.SaveData();
    /// <summary>
    /// Single record that is written to and read from SQLite; its vStream holds the serialized
    /// SaveData.
    /// </summary>
    private SaveInfomation.SaveStream vSaveStream = new SaveInfomation.SaveStream();

	public class SaveStream : SqliteProperty.SqliteData
	{
		public string vStream = string.Empty;
	}

	public class SaveData
	{
        /// <summary>
        /// Stays false until onFirstLoad seeds the profile. Because the flag is saved in the
        /// stream, seeding happens once per stored save.
        /// </summary>
        public bool firstLoad = false;
        public bool TipSkip = false;
        public bool isReView = false;
        public bool isMoreGame = false;
        public bool isFaceBook = false;
        public bool isEVTip = false;
        public ulong buyMeACoffeeCount = 0;
        public bool isUseAdvertising = true;
        public Option option = new Option();
		public User user = new User();
		public List<Unit> units = new List<Unit>();
        public List<Item> items = new List<Item>();
        public List<SaveInfomation.Upgrade> upgrades = new List<SaveInfomation.Upgrade>();
        public SaveInfomation.Achievement achievement = new Achievement();
        /// <summary>
        /// Set to the UTC time on each saveDataToStream. pushCooltimeItem uses it as the cooldown
        /// start when it lies in the future.
        /// </summary>
        public DateTime lastConnect = DateTime.MinValue;
        public List<SaveInfomation.CooltimeItem> cooltimeItems = new List<SaveInfomation.CooltimeItem>();
		public SaveInfomation.CouponReward couponReward = new SaveInfomation.CouponReward();
	}


    public override void init()
    {
        base.init();
        vDataType = define.GameDataType.SaveInfomation;
    }

	/// <summary>
	/// Saves to the database after the base teardown, so the current SaveData is written when this
	/// object is destroyed.
	/// </summary>
	public override void destroy ()
	{
        base.destroy();
        saveDataBase();
	}
	
	public override void gameDataUpDate()
	{
        base.gameDataUpDate();
	}

    public override void onPause(bool _value)
    {
    }

    public override void onResume(bool _value)
    {
    }

    protected override void writeData()
    {
        base.writeData();
    }

    public override void loadDataBase()
    {

    }

    /// <summary>
    /// Opens the local data file and, only when connect returns no error, serializes SaveData and
    /// saves the stream. Disconnect and destroy run in either case.
    /// </summary>
    protected void saveDataBase()
    {
        string filePath = @global.sFunction.getWriteFolder(@global.sValue.gLocalData);
        SqliteProperty sqliteProperty = new SqliteProperty();

        SqliteBase.Error error = sqliteProperty.connect(filePath);
        if (null == error)
        {
            this.saveDataToStream();
            sqliteProperty.save<SaveInfomation.SaveStream>(this.vSaveStream);
        }
        sqliteProperty.disconnect();
        sqliteProperty.destroy();
    }

    /// <summary>
    /// If connect fails, vStream keeps its previous value, which is empty on a first call. SaveData
    /// then stays at its defaults, and onFirstLoad seeds a fresh profile.
    /// </summary>
    public override void loadFromDatabase(GameDataMgr _gameDataMgr)
	{
		StaticDataInfomation vStaticDataInfomation	= _gameDataMgr.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);

        string filePath = @global.sFunction.getWriteFolder(@global.sValue.gLocalData);
        SqliteProperty sqliteProperty = new SqliteProperty();

        SqliteBase.Error error = sqliteProperty.connect(filePath);
        if (null == error)
        {
            sqliteProperty.load<SaveInfomation.SaveStream>(this.vSaveStream);
        }
        sqliteProperty.disconnect();
        sqliteProperty.destroy();
        this.streamToSaveData();
        this.onFirstLoad(vStaticDataInfomation);
	}

    public void onSave()
    {
        this.saveDataBase();
    }

    /// <summary>
    /// The static data used here is fetched again from the GameDataMgr singleton; the parameter is
    /// not read.
    /// </summary>
    public void onFirstLoad(StaticDataInfomation _staticDataInfomation)
    {
        if (false == vSaveData.firstLoad)
        {
            StaticDataInfomation vStaticDataInfomation = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
            vSaveData.firstLoad = true;
            // Assigns the field directly, so the gold setter's haveGold update and write() call do
            // not run here. ulong.Parse throws if the configured value is not a valid non-negative
            // whole number.
            vSaveData.user.gold = ulong.Parse(vStaticDataInfomation.getConfigureValue("defalultGold"));
            this.pushUnit(SaveInfomation.createUnit(1ul));
            this.saveDataBase();
            
        }
        // Only a saved "off" is sent to SoundMgr; when sound is on, the four channels are left as
        // they are.
        if(false == vSaveData.option.sound)
        {
            SingletonObject<SoundMgr>.instance.enableWorldBGM(vSaveData.option.sound);
            SingletonObject<SoundMgr>.instance.enableUIBGM(vSaveData.option.sound);
            SingletonObject<SoundMgr>.instance.enableWorldEffect(vSaveData.option.sound);
            SingletonObject<SoundMgr>.instance.enableUIEffect(vSaveData.option.sound);
        }
    }

    public void onTipSkip()
    {
        // Does not call write(); the flag reaches storage at the next saveDataBase.
        vSaveData.TipSkip = true;
    }
}
