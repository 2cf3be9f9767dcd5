/*
 * Title scene loader that waits on the AssetsMgr bundle steps, resets the time scales, and then
 * loads the title UI prefab.
 */
using System.Collections;
using UnityEngine;

// The title scene: shows E_TitleUI, whose button goes on to the lobby.
public class TitleSceneLoader : SceneLoader
{
    public TitleSceneLoader()
        : base(define.SceneType.title)
    {
    }

    public override IEnumerator loadAssets()
    {
        // Each step is polled once per frame until it reports true. The finish step is only polled
        // after the begin step has succeeded.
        while (false == SingletonObject<AssetsMgr>.instance.onBeginBundleResouce())
            yield return null;

        while (false == SingletonObject<AssetsMgr>.instance.onFinishBundleResouce())
            yield return null;

        // Both game scales and Unity's timeScale go back to 1, so a pause left over from an
        // earlier scene does not carry into the title.
        global::sValue.gWorldTime = 1.0f;
        global::sValue.gUITime = 1.0f;
        Time.timeScale = 1.0f;
    }

    protected override bool loadResouce()
    {
        base.loadResouce();

        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "titleui", "titleui");

        return true;
    }
}
