/*
 * Loads the logo scene. It sets up ads, loads the logo prefab, and in a coroutine fetches in-app
 * product data, settles pending purchases and loads the sound bundle into the sound manager.
 * loadAssets starts the product-info request, which chains to the pending-purchase list and then
 * to onRequestConsuming, which handles queued purchases one at a time. The coroutine waits first
 * for the bundle to open, then for the purchase list to arrive and the queue to empty, and then
 * for the bundle to finish before reading the clips. The purchase queue is static, so every loader
 * instance shares it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using sg;

public class LogoSceneLoader : SceneLoader
{
    static private UInt64                           vCash = 0;
    static private Vector<InApp.ConsumInfo>               vConsums = new Vector<InApp.ConsumInfo>();
    /// <summary>
    /// Set once the pending-purchase callback has run, even if the list it delivered was null.
    /// loadAssets waits on this flag.
    /// </summary>
    private bool                                    vIsRecivConsum = false;
    private static Action<InApp.ProductInfo, System.Object>             gf;

    public LogoSceneLoader() : base (define.SceneType.logo)
    {
        // Ads are initialised when the loader object is built, before any asset loading starts.
        ADs.ADs.initADs();
    }

    public override void destroy()
    {
        base.destroy();

        ADs.ADs.initADMobs();
    }

    override protected void loadSceneFinish()
    {

    }

    override protected void loadSceneStart()
    {
        base.loadSceneStart();
        
    }

    public override IEnumerator loadAssets()
    {
        // Yielding once first lets a frame pass before requests and bundle work begin.
        yield return null;

        onRequestProductInfo();

        // Sound loads are queued only after onBeginBundleResouce reports true.
        while (!SingletonObject<AssetsMgr>.instance.onBeginBundleResouce())
        {
            yield return null;
        }
        // Each sound is queued by its asset name in the sounds bundle. The same names are used
        // below as SoundMgr keys, so adding a sound needs a matching line in both lists.
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "MainScene_BGM", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "MainScene_CharUpgrade", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "MainScene_BuyItem", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_BGM", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_BreakRock", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_DrillSound", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_Fail", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_FailDrillSound", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_Fever", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_GameOverSE", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_GetItem", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_Go", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_LaserEnd", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_LaserShoot", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_LaserStart", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_Ready", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "ButtonTouch", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "PopUp_Open", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "PopUp_Close", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_Digda", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_Sand", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_UFO", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_Coin", "prefab");
        SingletonObject<AssetsMgr>.instance.onLoadResouce(string.Empty, "sounds", "InGame_Die", "prefab");
        
        // This wait ends only when the in-app callback chain delivers the pending-purchase list;
        // if that callback never comes, the coroutine stays here.
        while (!vIsRecivConsum)
        {
            yield return null;
        }

        // The queue empties as onRequestConsuming pops entries, so a null or empty purchase list
        // passes straight through.
        while (0 != vConsums.count)
        {
            yield return null;
        }

        // Clips are read only after the bundle reports finished, so loadAssetResourceWithoutClone
        // reads from a loaded bundle.
        while (!SingletonObject<AssetsMgr>.instance.onFinishBundleResouce())
        {
            yield return null;
        }

        // Each clip is registered in SoundMgr under its asset name.
        SingletonObject<SoundMgr>.instance.pushAudioClip("MainScene_BGM", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "MainScene_BGM"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("MainScene_CharUpgrade", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "MainScene_CharUpgrade"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("MainScene_BuyItem", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "MainScene_BuyItem"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_BGM", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_BGM"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_BreakRock", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_BreakRock"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_DrillSound", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_DrillSound"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_Fail", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_Fail"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_FailDrillSound", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_FailDrillSound"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_Fever", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_Fever"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_GameOverSE", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_GameOverSE"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_GetItem", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_GetItem"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_Go", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_Go"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_LaserEnd", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_LaserEnd"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_LaserShoot", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_LaserShoot"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_LaserStart", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_LaserStart"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_Ready", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_Ready"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("ButtonTouch", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "ButtonTouch"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("PopUp_Open", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "PopUp_Open"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("PopUp_Close", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "PopUp_Close"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_Digda", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_Digda"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_Sand", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_Sand"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_UFO", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_UFO"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_Coin", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_Coin"));
        SingletonObject<SoundMgr>.instance.pushAudioClip("InGame_Die", SingletonObject<AssetsMgr>.instance.loadAssetResourceWithoutClone<AudioClip>("sounds", "InGame_Die"));
       
        yield break;
    }

    override protected Boolean loadResouce()
    {
        base.loadResouce();

        // The logo prefab is loaded from the logoui bundle, and the method reports true regardless
        // of the outcome.
        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "logoui", "logo", false);

        return true;
    }

    private void onRequestProductInfo()
    {
        InApp.InAppMgr.requestProductInfo(onReciveProductInfo);
    }
    
    /// <summary>
    /// The product list is not used here; its arrival only triggers the pending-purchase request.
    /// </summary>
    private void onReciveProductInfo(List<InApp.ProductInfo> _list, System.Object _origin)
    {
        onRequstConsumingList();
        
    }

    private void onRequstConsumingList()
    {
        InApp.InAppMgr.requestConsumingProductInfo(onReciveConsumingList);
    }

    private void onReciveConsumingList(List<InApp.ConsumInfo> _list, System.Object _origin)
    {
        vIsRecivConsum = true;

        // The queue is cleared before refilling, so a repeated callback does not add duplicate
        // entries.
        vConsums.allRemove();

        if (null != _list) vConsums.push(_list);

        onRequestConsuming();
    }

    /// <summary>
    /// Takes the front entry and handles it. Each path calls onRequestConsuming again, either
    /// directly or through onReciveConsuming, until frontPop returns null. Example: for entries [A,
    /// gInApp_01, B], a consume request goes out for A; after its response, gInApp_01 turns
    /// advertising off and saves; then B is sent.
    /// </summary>
    static private void onRequestConsuming()
    {
        InApp.ConsumInfo tmpConsum = vConsums.frontPop();

        if (null != tmpConsum)
        {
            // Products other than gInApp_01 go through the store's consume request and continue in
            // its callback.
            if (!InApp.InAppMgr.gInApp_01.Equals(tmpConsum.vProductInfo.vProductId))
            {
                InApp.InAppMgr.requestConsuming(tmpConsum.vOrigin, null, onReciveConsuming);
            }
            else
            {
                // gInApp_01 is not sent for consuming; instead it clears isUseAdvertising in the
                // saved data and writes it immediately.
                SaveInfomation tmpSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

                if (InApp.InAppMgr.gInApp_01.Equals (tmpConsum.vProductInfo.vProductId ))
                {
                    tmpSaveInfomation.isUseAdvertising = false;
                    tmpSaveInfomation.onSave();
                }

                onRequestConsuming();
            }
        }
    }

    static private void onReciveConsuming(InApp.ProductInfo _productInfo, System.Object _origin)
    {
        if(null != _productInfo && null != _origin)
        {
            SaveInfomation tmpSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
           
        }
        
        // The queue continues whether or not the response carried product info and an origin.
        onRequestConsuming();
    }
}
