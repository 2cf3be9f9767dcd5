/*
 * Loads the game's static tables from a compressed SQLite file in StreamingAssets and exposes each
 * table as a keyed map. loadDataBase queues a coroutine that reads the packed file through
 * AssetsMgr. The bytes are decompressed, written to a temporary file in the write folder and
 * opened through vDataBase, and then every table loader reads from it in turn. Integration maps
 * for items, units and blocks are then built from the loaded rows before GameDataMgr loads from
 * the database, and finally the connection and the temporary file are both removed.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;

using sg;

using utillity;
using global;
using staticData;

public class StaticDataInfomation : GameData
{
	/// <summary>
	/// Configuration rows keyed by their key column, filled by loadConfigures and read through
	/// getConfigureValue.
	/// </summary>
	private Map<string, configues> vConfigues = new Map<string, configues>( );



	private DBLoaderToMap<unitResource> vUnitResources = new DBLoaderToMap<unitResource>( );
	private DBLoaderToMap<unitCollider> vUnitColliders = new DBLoaderToMap<unitCollider>( );
	private DBLoaderToMap<unit> vUnits = new DBLoaderToMap<unit>( );
	private DBLoaderToMap<blockResource> vBlockResources = new DBLoaderToMap<blockResource>( );
	private DBLoaderToMap<blockCollider> vBlockColliders = new DBLoaderToMap<blockCollider>( );
	private DBLoaderToMap<block> vBlocks = new DBLoaderToMap<block>( );
	private DBLoaderToMap<itemUseType> vItemUseTypes = new DBLoaderToMap<itemUseType>( );
	private DBLoaderToMap<itemType> vItemTypes = new DBLoaderToMap<itemType>( );
	private DBLoaderToMap<item> vItems = new DBLoaderToMap<item>( );
	private DBLoaderToMap<stage> vStages = new DBLoaderToMap<stage>( );
	private DBLoaderToMap<achievements> vAchievementses = new DBLoaderToMap<achievements>( );

	private DBLoaderToMap<materialType> vMaterialTypes = new DBLoaderToMap<materialType>( );
	private DBLoaderToMap<fever> vFevers = new DBLoaderToMap<fever>( );
	private DBLoaderToMap<feverResource> vFeverResources = new DBLoaderToMap<feverResource>( );
	/// <summary>
	/// The only table kept in a DBLoaderToVector rather than a map keyed by ulong.
	/// </summary>
	private DBLoaderToVector<feverLevel> vFeverLevels = new DBLoaderToVector<feverLevel>( );


	private DBLoaderToMap<effect> vEffects = new DBLoaderToMap<effect>( );
	private DBLoaderToMap<effectResource> vEffectResources = new DBLoaderToMap<effectResource>( );
	private DBLoaderToMap<effectCollider> vEffectColliders = new DBLoaderToMap<effectCollider>( );
	private DBLoaderToMap<textTranslation> vTextTranslations = new DBLoaderToMap<textTranslation>( );
	private DBLoaderToMap<upgrade> vUpgrade = new DBLoaderToMap<upgrade>( );
	private DBLoaderToMap<upgradeType> vUpgradeTypes = new DBLoaderToMap<upgradeType>( );
	private DBLoaderToMap<linksite> vlinksite = new DBLoaderToMap<linksite>( );

	private DBLoaderToMap<staticData.CouponReward> vCouponReward = new DBLoaderToMap<CouponReward>( );

	
	/// <summary>
	/// Derived views built in loadIntegration from the item, unit and block maps, keyed by each
	/// source row's idx.
	/// </summary>
	private Map<ulong, Integration.Item> vItemIntegrations = new Map<ulong, Integration.Item>();
	private Map<ulong, Integration.Unit> vUnitIntegrations = new Map<ulong, Integration.Unit>();
	private Map<ulong, Integration.Block> vBlockIntegrations = new Map<ulong, Integration.Block>();
	public StaticDataInfomation()
	{
	}

	public override void init()
	{
		base.init();

		vDataType = define.GameDataType.StaticDataInfomation;
	}

	public override void destroy() 
	{
		base.destroy();
	}

	public override void gameDataUpDate() { base.gameDataUpDate(); }

	public override void loadDataBase()
	{
		// Runs the load as a coroutine through EventActionMgr so that reading the file can span
		// frames.
		EventActionMgr.eventPush( EventAction.createCoroutine( this.loadDataBaseInCoroutine(), null ) );
	}
	public IEnumerator loadDataBaseInCoroutine() {
		yield return null;

		string kPath = sFunction.getStreamingAssetsFromWWW( sValue.p_gStaticData );
		// dbCopyWriteFolder(string) is handed over as the callback for the resolved path, and the
		// loop steps the returned enumerator by hand, yielding one frame per step.
		IEnumerator kItor = AssetsMgr.loadPathBuffer( kPath, dbCopyWriteFolder );
		while( kItor.MoveNext() ) {
			yield return null;
		}
	}
	/// <summary>
	/// If the file is missing, an error box wired to goGameOut is shown and the load stops;
	/// otherwise, after one yielded frame, the file's bytes go to the byte overload.
	/// </summary>
	IEnumerator dbCopyWriteFolder( string _path ) {
		if( utillity.StreamIO.isExistFile( _path ) == false ) {
			E_OkBox.create(
				string.Empty,
				"do not loaded database!!",
				sValue.gInstallObject.goGameOut
				);
			yield break;
		}
			


		yield return null;

		dbCopyWriteFolder( utillity.StreamIO.getBuffer( _path ) );
	}
	void dbCopyWriteFolder( byte[] _Buffer ) {
		// A null or empty buffer gets the same error box, and nothing is written.
		if( _Buffer == null || _Buffer.Length == 0 ) {
			E_OkBox.create(
				string.Empty,
				"do not loaded database!!",
				sValue.gInstallObject.goGameOut
				);
			return;
		}

		

		// Only the decompressed bytes form the database that vDataBase connects to.
		_Buffer = utillity.Compress.unCompression( _Buffer );

		string kPath = string.Empty;
		
		// The file name is the result of utillity.Random.getAllInclusion(10, true) plus ".db"
		// inside the write folder, and any file already at that path is removed before the buffer
		// is written.
		kPath = sFunction.getWriteFolder( sFunction.toString( "{0}.db" , utillity.Random.getAllInclusion( 10, true ) ) );
		
		StreamIO.removeFile( kPath );
		StreamIO.writeBuffer( kPath, _Buffer );
		
		loadStaticData( kPath );
	}
	
	public void loadStaticData( string _path ) {
		// vDataBase is set to null at the end of this method, so any later call returns here
		// without reading anything.
		if( vDataBase == null ) {
			return;
		}
		
		// connect returns null on success; any Error skips every table and shows the error box.
		SqliteBase.Error kError = vDataBase.connect( _path );
		if( kError == null ) {
			loadConfigures( vDataBase );


			// Items, units and blocks must be loaded before loadIntegration, which walks those
			// three maps.
			vUnitResources.load( ref vDataBase );
			vUnitColliders.load( ref vDataBase );
			vUnits.load( ref vDataBase );
			vBlockResources.load( ref vDataBase );
			vBlockColliders.load( ref vDataBase );
			vBlocks.load( ref vDataBase );
			vItemUseTypes.load( ref vDataBase );
			vItemTypes.load( ref vDataBase );
			vItems.load( ref vDataBase );
			vMaterialTypes.load( ref vDataBase );
			vStages.load( ref vDataBase );
			vAchievementses.load( ref vDataBase );
			vFevers.load( ref vDataBase );
			vFeverResources.load( ref vDataBase );
			vFeverLevels.load( ref vDataBase );
			vEffects.load( ref vDataBase );
			vEffectResources.load( ref vDataBase );
			vEffectColliders.load( ref vDataBase );
			vTextTranslations.load( ref vDataBase );
			vUpgrade.load( ref vDataBase );
			vUpgradeTypes.load( ref vDataBase );
			vlinksite.load( ref vDataBase );

			vCouponReward.load( ref vDataBase );

			loadIntegration();
			
			// GameDataMgr is notified only after a successful connect, once every static table is
			// filled.
			SingletonObject<GameDataMgr>.instance.loadFromDatabase();
		}
		else {
			E_OkBox.create(
				string.Empty,
				"do not loaded database!!",
				sValue.gInstallObject.goGameOut
				);
		}

		// This runs on success and failure alike: the connection is released, vDataBase is cleared
		// and the temporary .db file is deleted.
		vDataBase.destroy();
		vDataBase = null;

		if( File.Exists( _path ) ) {
			File.Delete( _path );
		}
	}
	
	public Map<string, configues> configues {
		get{ return vConfigues; }
	}

	private void loadConfigures( SqliteProperty _sqliteproperty ) {
		if( _sqliteproperty == null ) {
			return;
		}

		List<configues> kListOut = new List<configues>( );
		_sqliteproperty.load<configues>( ref kListOut );
		
		foreach( configues kInfo in kListOut ) {
			vConfigues.push( kInfo.key, kInfo );
		}
	}
	/// <summary>
	/// Returns null for an unknown key, and otherwise the row's value column.
	/// </summary>
	public string getConfigureValue( string _key ) {
		configues kTemp = configues.get( _key );

		if( kTemp == null ) {
			return null;
		}

		return kTemp.value;
	}


	public Map<ulong, unitResource> unitResources {
		get{ return vUnitResources.datas; }
	}
	public Map<ulong, unitCollider> unitColliders {
		get{ return vUnitColliders.datas; }
	}
	public Map<ulong, unit> units {
		get{ return vUnits.datas; }
	}
	public Map<ulong, blockResource> blockResources {
		get{ return vBlockResources.datas; }
	}
	public Map<ulong, blockCollider> blockColliders {
		get{ return vBlockColliders.datas; }
	}
	public Map<ulong, block> blocks {
		get{ return vBlocks.datas; }
	}
	public Map<ulong, itemUseType> itemUseTypes {
		get{ return vItemUseTypes.datas; }
	}
	public Map<ulong, itemType> itemTypes {
		get{ return vItemTypes.datas; }
	}
	public Map<ulong, item> items {
		get{ return vItems.datas; }
	}
	public Map<ulong, stage> stages {
		get{ return vStages.datas; }
	}
	public Map<ulong, achievements> achievementses {
		get{ return vAchievementses.datas; }
	}
	public Map<ulong, materialType> materialTypes {
		get{ return vMaterialTypes.datas; }
	}
	public Map<ulong, fever> fevers {
		get{ return vFevers.datas; }
	}
	public Map<ulong, feverResource> feverResources {
		get{ return vFeverResources.datas; }
	}
	public Vector<feverLevel> feverLevels {
		get{ return vFeverLevels.datas; }
	}
	public Map<ulong, effect> effects {
		get{ return vEffects.datas; }
	}
	public Map<ulong, effectResource> effectResources {
		get{ return vEffectResources.datas; }
	}
	public Map<ulong, effectCollider> effectColliders {
		get{ return vEffectColliders.datas; }
	}
	public Map<ulong, textTranslation> textTranslations {
		get{ return vTextTranslations.datas; }
	}
	public Map<ulong, upgrade> upgrades {
		get{ return vUpgrade.datas; }
	}
	public Map<ulong, upgradeType> upgradeTypes {
		get{ return vUpgradeTypes.datas; }
	}
	public Map<ulong, linksite> linksites {
		get{ return vlinksite.datas; }
	}
	public Map<ulong, staticData.CouponReward> couponReward {
		get{ return vCouponReward.datas; }
	}
	public Map<ulong, Integration.Item> itemIntegrations {
		get { return vItemIntegrations; }
	}
	public Map<ulong, Integration.Unit> unitIntegrations {
		get { return vUnitIntegrations; }
	}
	public Map<ulong, Integration.Block> blockIntegrations {
		get { return vBlockIntegrations; }
	}
	/// <summary>
	/// Each map is cleared before it is refilled, so a repeat call replaces entries instead of
	/// adding to them, and a row is pushed only when its Integration load returns true.
	/// </summary>
	private void loadIntegration()
	{
		vItemIntegrations.allRemove();
		var kItemers = items.enumerator;
		while (kItemers.MoveNext())
		{
			item kItem = kItemers.Current.Value;

			Integration.Item kinstigration = new Integration.Item();
			if (kinstigration.load(kItem))
			{
				vItemIntegrations.push(kItem.idx, kinstigration);
			}
		}

		vUnitIntegrations.allRemove();
		var kUnitiers = units.enumerator;
		while (kUnitiers.MoveNext())
		{
			unit kUnit = kUnitiers.Current.Value;

			Integration.Unit kinstigration = new Integration.Unit();
			if (kinstigration.load(kUnit))
			{
				vUnitIntegrations.push(kUnit.idx, kinstigration);
			}
		}
		vBlockIntegrations.allRemove();
		var kBlockiers = blocks.enumerator;
		while (kBlockiers.MoveNext())
		{
			block kBlock = kBlockiers.Current.Value;

			Integration.Block kinstigration = new Integration.Block();
			if (kinstigration.load(kBlock))
			{
				vBlockIntegrations.push(kBlock.idx, kinstigration);
			}
		}
	}
}
