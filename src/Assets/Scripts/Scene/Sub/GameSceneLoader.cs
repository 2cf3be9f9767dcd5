/*
 * Loads the game scene. Before assets load, it resets world time, UI time and Unity's time scale
 * to 1. While loading resources, it sets the map speed to 0.5 and loads the stage, game resource
 * and game collider manager prefabs from the common bundle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSceneLoader : SceneLoader
{
    public GameSceneLoader() : base(define.SceneType.game)
    {
    }

    protected override void loadSceneFinish()
    {
    }
    protected override void loadSceneStart()
    {
        base.loadSceneStart();

    }
    public override IEnumerator loadAssets()
    {
        @global.sValue.gWorldTime = 1f;
        @global.sValue.gUITime = 1f;
        Time.timeScale = 1f;
        // Waits one frame after resetting the time values.
        yield return null;
    }
    protected override bool loadResouce()
    {
        base.loadResouce();

        @global.sValue.gMapSpeed = 0.5f;
        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "common", "stagemgr", false);
        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "common", "gameresourcemgr", false);
        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "common", "gamecollidermgr", false);


        // Reports success without checking the prefab loads.
        return true;
    }
}
