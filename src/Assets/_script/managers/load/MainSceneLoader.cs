/*
 * Loads the main scene: the constructor stops every playing sound, loadAssets waits for the asset
 * manager's bundle begin and finish steps, then resets the world, UI and Unity time scales to 1,
 * and loadResouce loads the main UI prefab.
 */
using System.Collections;

using UnityEngine;

using global;
using sg;
using define;
using staticData;

public class MainSceneLoader : SceneLoader
{
    public MainSceneLoader()
        : base(define.SceneType.main) 
    {

        SingletonObject<SoundMgr>.instance.stopAll();
    }

    protected override void loadSceneFinish()
    {
        base.loadSceneFinish();
    }
    protected override void loadSceneStart()
    {
        base.loadSceneStart();
    }

    public override IEnumerator loadAssets()
    {
        // Each step is polled once per frame until it reports true, and the finish step starts
        // only after the begin step completes.
        while (false == SingletonObject<AssetsMgr>.instance.onBeginBundleResouce())
            yield return null;

        while (false == SingletonObject<AssetsMgr>.instance.onFinishBundleResouce())
            yield return null;

        // Resets speed in case a previous scene left time slowed or paused.
        sValue.gWorldTime = 1.0f;
        sValue.gUITime = 1.0f;
        Time.timeScale = 1.0f;
    }

    protected override bool loadResouce()
    {
        base.loadResouce();

		SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "mainui", "mainui");

        return true;
    }
    
}
