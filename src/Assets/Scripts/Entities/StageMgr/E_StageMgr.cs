/*
 * Sets up and tears down one in-game stage. Entering the layer zeroes world time and starts
 * resource loading. In loadResouce, onLoadUnit and onLoadStage first rebuild the unit, fever item,
 * equipped items and stage list. Their assets are requested between onBeginBundleResouce and
 * onFinishBundleResouce, then registered with E_GameResourceMgr, and pooled prefabs, UI, unit and
 * stage objects are created before world time and Time.timeScale return to 1. Game over and
 * restart each go through two queued events: the first finishes the collider and resource managers
 * and clears layer resources, the second switches scene. The static gStageMgr points at the
 * initialized instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;
using Spine;
using Spine.Unity;

using Debug = UnityEngine.Debug;

using define;
using global;
using staticData;
using sg;

using Extends;
using Random = UnityEngine.Random;

//=========================================================
// 인게임 스테이지 관리 엔티티
//=========================================================
public class E_StageMgr : Entity , IDataInfomation
{


	/// <summary>
	/// Set in init and cleared in destroy only while it still refers to the destroyed instance, so
	/// destroying an older manager cannot clear a newer one.
	/// </summary>
	public static E_StageMgr gStageMgr =null;


	E_InGameUI vInGameUI;		// 인게임 스탯 처리 UI

	/// <summary>
	/// Built from the saved selected unit in onLoadUnit, then handed to E_Unit.onParser and
	/// InGameInfomation.onLoadInGame.
	/// </summary>
	Unit			vUnit;				
	/// <summary>
	/// Keyed by saved itemIdx and holding only items whose saved count is nonzero; the multiplier
	/// properties below read fixed keys 4 to 7 from it.
	/// </summary>
	Map<ulong, ItemEquip> vItemEquips = new Map<ulong, ItemEquip>();

	/// <summary>
	/// Replaced with a fresh instance on every onLoadUnit, so fever state never carries over
	/// between loads.
	/// </summary>
	ItemFever		vFeverItem	= new ItemFever();

	/// <summary>
	/// Filled from the static stage table in onLoadStage; both loading passes in loadResouce walk
	/// it in the same order.
	/// </summary>
	Vector<stage>	vStages		= new Vector<stage>();

    /* 
	 * 인게임 스테이지 관리 엔티티를 만들어 준다.
	 */
	#region [ 인게임 스테이지 관리 엔티티 생성 | 파괴 | 상태 ]

    public E_StageMgr()
    {
    }

	///============================================================
	/// <summary>
	/// 초기화 한다.
	/// </summary>
	///============================================================
	public override void init()
	{
		base.init();
		vType			= EntityType.stagemgr;
        gStageMgr = this;

    }

	///============================================================
	/// <summary>
	/// 제거 한다.
	/// </summary>
	///============================================================
	public override void destroy()
	{
		base.destroy();
        // The identity check keeps a newer instance registered if an older one is destroyed after
        // it.
        if (gStageMgr == this) gStageMgr = null;

    }

	///============================================================
	/// <summary>
	/// 게임 데이타를 넣어 준다.
	/// </summary>
	///============================================================
	public override void pushGameData()
	{
		base.pushGameData();
		// Connecting InGameInfomation is what routes that data to readFromDataInfomation and
		// updateFromDataInfomation below.
		conectGameData(GameDataType.InGameInfomation);
	}
	
	///============================================================
	/// <summary>
	/// 게임 데이타를 끊어 준다.
	/// </summary>
	///============================================================
	public override void removeGameData()
	{
		base.removeGameData();
		disconectGameData(GameDataType.InGameInfomation);
	}

	///============================================================
	/// <summary>
	/// 레이어에 들어온 순간.
	/// </summary>
	///============================================================
	public override void enterLayer()
	{
		base.enterLayer();
        // Every entry into the layer starts a full reload of the stage.
        onStart();
    }

	///============================================================
	/// <summary>
	/// 레이어를 빠져 나간 순간
	/// </summary>
	///============================================================
	public override void outLayer()
	{
		base.outLayer();       
    }

	///============================================================
	/// <summary>
	/// 레이어에 있을때 처리 순간.
	/// </summary>
	///============================================================
	public override void setLayer()
	{
		base.setLayer();
    }

	private void onStart()
	{               
        // World time stays at 0 while loading runs; loadResouce sets it back to 1 only after
        // everything is created.
        global.sValue.gWorldTime		= 0.0f;

        startLoadResouce();
    }

    private void onFinish()
    {
    }

    #endregion

    #region [ 인게임 기본 요소 생성 | 스탯 체크 ]
    public override IEnumerator loadResouce()
    {
        // Yields once before any work, so reading game data and loading start on the coroutine's
        // next step.
        yield return null;

        StaticDataInfomation kStaticDataInfomation = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
        InGameInfomation kGameInfomation = SingletonObject<GameDataMgr>.instance.getGameData<InGameInfomation>(GameDataType.InGameInfomation);               
         
        // These must run before the loops below, because the stage loops iterate vStages and the
        // unit fields are passed to the unit prefab at the end.
        onLoadUnit();
        onLoadStage();

        // Waits until AssetsMgr accepts a new batch; every onLoadResouce request in this coroutine
        // is made between this wait and onFinishBundleResouce.
        while (SingletonObject<AssetsMgr>.instance.onBeginBundleResouce() == false)
        {
            yield return null;
        }

        Dictionary<ulong, unitResource>.Enumerator kUnitResources = kStaticDataInfomation.unitResources.enumerator;
        while (kUnitResources.MoveNext())
        {
            // Key 0 is skipped here and in the matching registration loop, so every asset
            // registered later was also requested.
            if (kUnitResources.Current.Key == 0)
                continue;
        
            SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, kUnitResources.Current.Value.category, kUnitResources.Current.Value.code, "prefab");
        }

        Dictionary<ulong, feverResource>.Enumerator kFeverResources = kStaticDataInfomation.feverResources.enumerator;
        while (kFeverResources.MoveNext())
        {
            if (kFeverResources.Current.Key == 0)
                continue;
        
            SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, kFeverResources.Current.Value.category, kFeverResources.Current.Value.code, "prefab");
        }

        Dictionary<ulong, effectResource>.Enumerator kEffectResources = kStaticDataInfomation.effectResources.enumerator;
        while (kEffectResources.MoveNext())
        {
            if (kEffectResources.Current.Key == 0)
                continue;
        
            SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, kEffectResources.Current.Value.category, kEffectResources.Current.Value.code, "prefab");
        }

        // Stage type 0 is skipped and type 1 adds three extra sprites. The name is zero-padded to
        // two digits, e.g. stageType 3 gives "stage_03", used as both category and final argument.
        // Rows sharing a stageType request the same sprites again.
        for (int i = 0; i < vStages.count; ++i)
        {
            stage Item = vStages.get(i);
            if (Item.stageType == 0)
                continue;

            if(Item.stageType == 1)
            {
                SingletonObject<AssetsMgr>.instance.onLoadResouce("ingame", string.Format("stage_{0:D2}", Item.stageType), "bg_once", "sprite" , string.Format("stage_{0:D2}", Item.stageType));
                SingletonObject<AssetsMgr>.instance.onLoadResouce("ingame", string.Format("stage_{0:D2}", Item.stageType), "side_once", "sprite", string.Format("stage_{0:D2}", Item.stageType));
                SingletonObject<AssetsMgr>.instance.onLoadResouce("ingame", string.Format("stage_{0:D2}", Item.stageType), "block_n2", "sprite", string.Format("stage_{0:D2}", Item.stageType));
            }

            SingletonObject<AssetsMgr>.instance.onLoadResouce("ingame", string.Format("stage_{0:D2}",Item.stageType), "bg_cross", "sprite" , string.Format("stage_{0:D2}", Item.stageType));
            SingletonObject<AssetsMgr>.instance.onLoadResouce("ingame", string.Format("stage_{0:D2}", Item.stageType), "bg_loof", "sprite", string.Format("stage_{0:D2}", Item.stageType));
            SingletonObject<AssetsMgr>.instance.onLoadResouce("ingame", string.Format("stage_{0:D2}", Item.stageType), "side_cross", "sprite", string.Format("stage_{0:D2}", Item.stageType));
            SingletonObject<AssetsMgr>.instance.onLoadResouce("ingame", string.Format("stage_{0:D2}", Item.stageType), "side_loof", "sprite", string.Format("stage_{0:D2}", Item.stageType));
            SingletonObject<AssetsMgr>.instance.onLoadResouce("ingame", string.Format("stage_{0:D2}", Item.stageType), "block_l1", "sprite", string.Format("stage_{0:D2}", Item.stageType));
            SingletonObject<AssetsMgr>.instance.onLoadResouce("ingame", string.Format("stage_{0:D2}", Item.stageType), "block_l2", "sprite", string.Format("stage_{0:D2}", Item.stageType));
            SingletonObject<AssetsMgr>.instance.onLoadResouce("ingame", string.Format("stage_{0:D2}", Item.stageType), "block_n1", "sprite", string.Format("stage_{0:D2}", Item.stageType));
            SingletonObject<AssetsMgr>.instance.onLoadResouce("ingame", string.Format("stage_{0:D2}", Item.stageType), "block_s1", "sprite", string.Format("stage_{0:D2}", Item.stageType));
        }

        // Assets are only fetched with getAssetResource after this wait reports the batch
        // finished.
        while (SingletonObject<AssetsMgr>.instance.onFinishBundleResouce() == false)
        {
            yield return null;
        }

        // The enumerator is taken again from the dictionary because the first pass already ran it
        // to its end.
        kUnitResources = kStaticDataInfomation.unitResources.enumerator;
        while (kUnitResources.MoveNext())
        {
            if (kUnitResources.Current.Key == 0)
                continue;

            pushGameResourceFromSpine(kUnitResources.Current.Value.category, kUnitResources.Current.Value.code);
        }

        kFeverResources = kStaticDataInfomation.feverResources.enumerator;
        while (kFeverResources.MoveNext())
        {
            if (kFeverResources.Current.Key == 0)
                continue;

            pushGameResourceFromSpine(kFeverResources.Current.Value.category, kFeverResources.Current.Value.code);
        }

        kEffectResources = kStaticDataInfomation.effectResources.enumerator;
        while (kEffectResources.MoveNext())
        {
            if (kEffectResources.Current.Key == 0)
                continue;

            pushGameResourceFromSpine(kEffectResources.Current.Value.category, kEffectResources.Current.Value.code);
        }

        // Mirrors the request loop above; sprite names added to one loop must be added to the
        // other, or getAssetResource looks up a sprite never requested.
        for (int i = 0; i < vStages.count; ++i)
        {
            stage Item = vStages.get(i);
            if (Item.stageType == 0)
                continue;

            if (Item.stageType == 1)
            {
                pushGameResourceFromSprite(string.Format("stage_{0:D2}", Item.stageType), "bg_once");
                pushGameResourceFromSprite(string.Format("stage_{0:D2}", Item.stageType), "side_once");
                pushGameResourceFromSprite(string.Format("stage_{0:D2}", Item.stageType), "block_n2");
            }

            pushGameResourceFromSprite(string.Format("stage_{0:D2}", Item.stageType), "bg_cross");
            pushGameResourceFromSprite(string.Format("stage_{0:D2}", Item.stageType), "bg_loof");
            pushGameResourceFromSprite(string.Format("stage_{0:D2}", Item.stageType), "side_cross");
            pushGameResourceFromSprite(string.Format("stage_{0:D2}", Item.stageType), "side_loof");
            pushGameResourceFromSprite(string.Format("stage_{0:D2}", Item.stageType), "block_l1");
            pushGameResourceFromSprite(string.Format("stage_{0:D2}", Item.stageType), "block_l2");
            pushGameResourceFromSprite(string.Format("stage_{0:D2}", Item.stageType), "block_n1");
            pushGameResourceFromSprite(string.Format("stage_{0:D2}", Item.stageType), "block_s1");
        }
        
        IEnumerator kEnumerator;
        // loadAssets is stepped by hand and each of its steps costs one frame here; whatever it
        // yields is not passed on to Unity.
        kEnumerator = E_GameResourceMgr.gGameResourceMgr.loadAssets();

        while (kEnumerator.MoveNext())
        {
            yield return null;
        }

        //블럭 100개
        for (int i = 0; i < 100; ++i)
        {
            // Each pass creates one block, one get effect, one block HP object and two effects, so
            // the pool ends with 100, 100, 100 and 200 of them.
            GameObject prefab = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "ingame", "block", true);
            E_GameResourceMgr.gGameResourceMgr.push("ingame", "block", prefab.GetComponent<E_Block>());

            prefab = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "ingame", "geteffect", true);
            E_GameResourceMgr.gGameResourceMgr.push("ingame", "geteffect", prefab.GetComponent<E_GetEffect>());

            prefab = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "ingame", "blockhp", true);
            E_GameResourceMgr.gGameResourceMgr.push("ingame", "blockhp", prefab.GetComponent<E_BlockHP>());

            prefab = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "effect", "effect", true);
            E_GameResourceMgr.gGameResourceMgr.push("effect", "effect", prefab.GetComponent<E_Effect>());

            prefab = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "effect", "effect", true);
            E_GameResourceMgr.gGameResourceMgr.push("effect", "effect", prefab.GetComponent<E_Effect>());
        }

        //피버오브젝트 2개
        GameObject kFever = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "fever", "fever", true);
        E_GameResourceMgr.gGameResourceMgr.push("fever", "fever", kFever.GetComponent<E_Fever>());

        kFever = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "fever", "fever", true);
        E_GameResourceMgr.gGameResourceMgr.push("fever", "fever", kFever.GetComponent<E_Fever>());

        // The UI, unit and stage prefabs are created once and kept through references or handed
        // their data, not pushed into the pool.
        GameObject kInGameUI = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "ingame", "ingameui", false);
        vInGameUI = kInGameUI.GetComponent<E_InGameUI>();


        GameObject kUnit = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "unit", "unit", false);
        E_Unit kUnitEntity = kUnit.GetComponent<E_Unit>();
        // The same three objects are passed to InGameInfomation.onLoadInGame below.
        kUnitEntity.onParser(vUnit , vFeverItem , vItemEquips);

        GameObject kStageObject = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "ingame", "stage", false);
        E_Stage kStageEntity = kStageObject.GetComponent<E_Stage>();
        kStageEntity.onParser(vStages);

        kGameInfomation.onLoadInGame(vUnit, vFeverItem, vItemEquips);

        // Loading is complete, so world and engine time resume together.
        global.sValue.gWorldTime = 1.0f;
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Registers the fetched asset under the same category and code used to request it; other code
    /// looks it up by that pair.
    /// </summary>
    private void pushGameResourceFromSpine(string _category, string _code)
    {
        SkeletonDataAsset kAsset = SingletonObject<AssetsMgr>.instance.getAssetResource<SkeletonDataAsset>(_category, _code);
        E_GameResourceMgr.gGameResourceMgr.push(_category, _code, kAsset);
    }

    private void pushGameResourceFromAnimator(string _category, string _code)
    {
        RuntimeAnimatorController kAsset = SingletonObject<AssetsMgr>.instance.getAssetResource<RuntimeAnimatorController>(_category, _code);
        E_GameResourceMgr.gGameResourceMgr.push(_category, _code, kAsset);
    }

    private void pushGameResourceFromSprite(string _category, string _code)
    {
        Sprite kAsset = SingletonObject<AssetsMgr>.instance.getAssetResource<Sprite>(_category, _code);
        E_GameResourceMgr.gGameResourceMgr.push(_category, _code, kAsset);
    }

	/// <summary>
	/// Multiplier from the equipped item under key 4: its value1, e.g. 2 when value1 is 2. With no
	/// equipped items or no entry under that key it returns 1, leaving any amount multiplied by it
	/// unchanged.
	/// </summary>
	public float getGoldDouble
	{
		get
		{
			if(vItemEquips.count == 0)
				return 1;
			ItemEquip kItem = vItemEquips.get(4);
			if(kItem == null)
				return 1;

			return kItem.vItem.value1;
		}
	}
	
	/// <summary>
	/// Same rule as getGoldDouble but read from key 5.
	/// </summary>
	public float showGoldDouble
	{
		get
		{
			if(vItemEquips.count == 0)
				return 1;

			ItemEquip kItem = vItemEquips.get(5);
			if(kItem == null)
				return 1;
			
			return kItem.vItem.value1;
		}
	}

	/// <summary>
	/// Same rule as getGoldDouble but read from key 6.
	/// </summary>
	public float getMaterialDouble
	{
		get
		{
			if(vItemEquips.count == 0)
				return 1;

			ItemEquip kItem = vItemEquips.get(6);
			if(kItem == null)
				return 1;
			
			return kItem.vItem.value1;
		}
	}
	
	/// <summary>
	/// Same rule as getGoldDouble but read from key 7.
	/// </summary>
	public float showMaterialDouble
	{
		get
		{
			if(vItemEquips.count == 0)
				return 1;
			
			ItemEquip kItem = vItemEquips.get(7);
			if(kItem == null)
				return 1;
			
			return kItem.vItem.value1;
		}
	}

    /// <summary>
    /// Rebuilds the unit, fever item and equipped items from save data; loadResouce calls it before
    /// requesting assets.
    /// </summary>
    public void onLoadUnit()
    {
        SaveInfomation kSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);

        vUnit = new Extends.Unit();
        vUnit.load(kSaveInfomation.selectUnit);

        vFeverItem = new ItemFever();

        // Cleared first so items from an earlier load do not remain after a reload.
        vItemEquips.allRemove();

        for (int i = 0; i < kSaveInfomation.items.Count; ++i)
        {
            SaveInfomation.Item Item = kSaveInfomation.items[i];

            // Items with count 0 are left out, so the multiplier properties fall back to 1 for
            // them.
            if (Item.count == 0)
                continue;

            ItemEquip kItem = vItemEquips.push(Item.itemIdx, new ItemEquip());
            kItem.load(Item);
        }
    }

    public void onLoadStage()
    {
        StaticDataInfomation kStaticDataInfomation = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);

        // Cleared before copying so repeated loads do not append duplicate stages.
        vStages.allRemove();

        vStages.push(kStaticDataInfomation.stages.vValuesArray);
    }
    #endregion

    #region [ 게임 종료 | 아웃 게임 ]
    /// <summary>
    /// The teardown runs in a queued event rather than inside this call, and it queues the scene
    /// change as a further event.
    /// </summary>
    public void onGameRestart()
    {
        global.sValue.gWorldTime = 0;
        EventActionMgr.eventPush(EventAction.createWithNone(onGameRestartResourceReturn));
    }

    public void onGameOver()
    {
        global.sValue.gWorldTime = 0;
        EventActionMgr.eventPush(EventAction.createWithNone(onGameOverResourceReturn));
    }

    /// <summary>
    /// Finishes the collider manager, then the resource manager, then removes layer resources, and
    /// only then queues the scene change to the game scene.
    /// </summary>
    public void onGameRestartResourceReturn()
    {
        E_GameColliderMgr.gGameColliderMgr.onFinish();
        E_GameResourceMgr.gGameResourceMgr.onFinish();

        SingletonObject<LayerMgr>.instance.allRemoveResource();

        EventActionMgr.eventPush(EventAction.createWithNone(onRestartGame));
    }

    /// <summary>
    /// Same teardown order as onGameRestartResourceReturn, but the final event returns to the main
    /// scene.
    /// </summary>
    public void onGameOverResourceReturn()
    {
        E_GameColliderMgr.gGameColliderMgr.onFinish();
        E_GameResourceMgr.gGameResourceMgr.onFinish();

        SingletonObject<LayerMgr>.instance.allRemoveResource();

        EventActionMgr.eventPush(EventAction.createWithNone(outGame));
    }

    public void outGame()
    {
        global.sFunction.setScene(SceneType.main);
    }

    public void onRestartGame()
    {
        global.sFunction.setScene(SceneType.game);
    }
    #endregion

    public override void onUpdateFromLayer()
    {

    }

    public override void onLateUpdateFromLayer()
    {

    }

    public void readFromDataInfomation(GameData _GameData)
    {
        GameDataType kType = _GameData.p_DataType;

        if (kType == GameDataType.InGameInfomation)
        {

        }
    }

    public void updateFromDataInfomation(GameData _GameData)
    {
        GameDataType kType = _GameData.p_DataType;

        if (kType == GameDataType.InGameInfomation)
        {

        }
    }
}
