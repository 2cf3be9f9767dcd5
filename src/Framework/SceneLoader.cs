/*
 * Runs a scene load as one enumerator in which each step follows the previous yield; subclasses
 * fill the start, asset, resource and finish hooks. The constructor ignores the scene type.
 * destroy asks LayerMgr to remove the resources tied to this loader.
 */
using System.Collections;

// Loads one scene: loadSceneStart, then loadAssets to its end, then loadResouce, then loadSceneFinish.
public class SceneLoader
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 선언 부분.

    //-------------------------------------------------------------------
    public SceneLoader(define.SceneType _type)
    {
    }

    //-------------------------------------------------------------------
    // the scene is left: its entities go
    public virtual void destroy()
    {
        SingletonObject<LayerMgr>.instance.allRemoveResource(this);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 처리 부분.

    //-------------------------------------------------------------------
    // stepped once a frame by EventActionMgr
    public IEnumerator loadScene()
    {
        loadSceneStart();
        yield return null;

        // loadAssets is stepped inline, and its yielded values are dropped; each of its steps
        // becomes one null yield. Example: assets that yield twice make loadScene yield four
        // times, and loadSceneFinish runs on the fifth MoveNext.
        IEnumerator kAssets = loadAssets();
        while (kAssets.MoveNext())
        {
            yield return null;
        }

        // The bool result is not checked, so the load goes on either way.
        loadResouce();
        yield return null;

        loadSceneFinish();
    }

    //-------------------------------------------------------------------
    protected virtual void loadSceneStart()
    {
    }

    //-------------------------------------------------------------------
    public virtual IEnumerator loadAssets()
    {
        yield break;
    }

    //-------------------------------------------------------------------
    protected virtual bool loadResouce()
    {
        return true;
    }

    //-------------------------------------------------------------------
    protected virtual void loadSceneFinish()
    {
    }
}
