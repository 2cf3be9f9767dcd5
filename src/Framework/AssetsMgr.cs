/*
 * Caches loaded assets by path and loads from Resources when the cache misses. A bundle batch is
 * opened with onBeginBundleResouce, filled with onLoadResouce, then driven by calling
 * onFinishBundleResouce repeatedly until it returns true, since each call loads at most
 * gLoadPerFrame assets. Every lookup goes through loadAsset, so assets loaded by a batch are found
 * by later lookups with the same path. loadPrefabResouce copies a prefab into the scene and can
 * drop it from the cache afterwards.
 */
using System.Collections;
using UnityEngine;

// Loads the game's assets: batches of queued bundle assets, prefabs to instantiate, asset lookups.
// An asset is found at "<category>/<name>"; with no category, the bundle name is the folder.
public class AssetsMgr : SingletonObject<AssetsMgr>
{
    /// <summary>
    /// With 20 queued assets, onFinishBundleResouce loads 8, then 8, then 4, and returns true on
    /// the third call.
    /// </summary>
    private const int gLoadPerFrame = 8;

    private bool vIsBundleBatch = false;
    /// <summary>
    /// Each entry is { path, kind }; the kind "sprite" loads a Sprite and any other kind loads a
    /// GameObject.
    /// </summary>
    private sg.Queue<string[]> vLoadQueue = new sg.Queue<string[]>();
    private sg.Map<string, Object> vAssets = new sg.Map<string, Object>();

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // bundle batch

    //-------------------------------------------------------------------
    // opens a batch; false while another batch is loading
    public bool onBeginBundleResouce()
    {
        if (vIsBundleBatch)
        {
            return false;
        }
        vIsBundleBatch = true;
        return true;
    }

    //-------------------------------------------------------------------
    public void onLoadResouce(string _bundle, string _category, string _name, string _kind)
    {
        // Queuing does not check whether a batch is open; whatever is queued is loaded by the next
        // onFinishBundleResouce calls.
        vLoadQueue.push(new string[] { toPath(_bundle, _category, _name), _kind });
    }

    //-------------------------------------------------------------------
    public void onLoadResouce(string _bundle, string _category, string _name, string _kind, string _atlas)
    {
        onLoadResouce(_bundle, _category, _name, _kind);
    }

    //-------------------------------------------------------------------
    // loads a few queued assets a call; true (and the batch closed) when all are loaded
    public bool onFinishBundleResouce()
    {
        for (int i = 0; i < gLoadPerFrame && vLoadQueue.count > 0; ++i)
        {
            string[] kLoad = vLoadQueue.frontPop();
            // An asset that fails to load leaves the queue without being cached, so the batch
            // still finishes; a later lookup tries Resources.Load again.
            Object kAsset = kLoad[1] == "sprite" ? Resources.Load<Sprite>(kLoad[0]) : Resources.Load<GameObject>(kLoad[0]);
            if (kAsset != null)
            {
                vAssets.push(kLoad[0], kAsset);
            }
        }
        if (vLoadQueue.count > 0)
        {
            return false;
        }
        vIsBundleBatch = false;
        return true;
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // lookups

    //-------------------------------------------------------------------
    public T getAssetResource<T>(string _category, string _name) where T : Object
    {
        // The bundle passed is empty, so with no category the path is "/" plus the name; for
        // example ("ui", "logo") looks up "ui/logo".
        return loadAsset<T>(toPath(string.Empty, _category, _name));
    }

    //-------------------------------------------------------------------
    public T loadAssetResourceWithoutClone<T>(string _category, string _name) where T : Object
    {
        return loadAsset<T>(toPath(string.Empty, _category, _name));
    }

    //-------------------------------------------------------------------
    public T loadPrefabResouceWithoutClone<T>(string _bundle, string _category, string _name, bool _isCache) where T : Object
    {
        T kAsset = loadAsset<T>(toPath(_bundle, _category, _name));
        if (_isCache == false)
        {
            // This removes every cached path ending in "/" plus the name, whatever its bundle or
            // category, so same-named assets elsewhere are dropped too.
            eraseAssets(_bundle, _name);
        }
        return kAsset;
    }

    //-------------------------------------------------------------------
    // a new copy of the prefab (or the asset itself when T is not an object of the scene);
    // _isCache keeps the loaded prefab for the next copies
    public T loadPrefabResouce<T>(string _bundle, string _category, string _name, bool _isCache = false) where T : Object
    {
        string kPath = toPath(_bundle, _category, _name);
        // A type that is neither a GameObject nor a Component, such as a Sprite, is returned from
        // the cache as is, with no copy.
        if (typeof(GameObject) != typeof(T) && typeof(Component).IsAssignableFrom(typeof(T)) == false)
        {
            return loadAsset<T>(kPath);
        }

        // The prefab is always loaded as a GameObject, even when T is a component; the component
        // is then taken from the copy.
        GameObject kPrefab = loadAsset<GameObject>(kPath);
        if (kPrefab == null)
        {
            return null;
        }
        if (_isCache == false)
        {
            // The local reference still serves this copy; the next call loads the prefab from
            // Resources again.
            vAssets.remove(kPath);
        }

        GameObject kObject = Object.Instantiate(kPrefab);
        return typeof(T) == typeof(GameObject) ? kObject as T : kObject.GetComponent<T>();
    }

    //-------------------------------------------------------------------
    public void eraseAssets(string _bundle, string _name)
    {
        // The keys are copied into a list first, because removing from the map while enumerating
        // its keys would throw.
        foreach (string kPath in new System.Collections.Generic.List<string>(vAssets.vContainPtr.Keys))
        {
            if (kPath.EndsWith("/" + _name))
            {
                vAssets.remove(kPath);
            }
        }
    }

    //-------------------------------------------------------------------
    // reads the file at a StreamingAssets address and hands its local path on
    public static IEnumerator loadPathBuffer(string _url, System.Func<string, IEnumerator> _onLoaded)
    {
        string kPath = _url.StartsWith("file://") ? _url.Substring("file://".Length) : _url;
        yield return null;

        // The callback's coroutine is stepped here, one frame per step; the values it yields are
        // dropped, so a yielded wait does not delay it.
        IEnumerator kLoaded = _onLoaded(kPath);
        while (kLoaded.MoveNext())
        {
            yield return null;
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////

    //-------------------------------------------------------------------
    private T loadAsset<T>(string _path) where T : Object
    {
        // A cached object of another type under the same path gives null here, so the asset is
        // loaded again as T and pushed to the cache.
        T kAsset = vAssets.get(_path) as T;
        if (kAsset == null)
        {
            kAsset = Resources.Load<T>(_path);
            if (kAsset != null)
            {
                vAssets.push(_path, kAsset);
            }
        }
        return kAsset;
    }

    //-------------------------------------------------------------------
    private static string toPath(string _bundle, string _category, string _name)
    {
        // A category replaces the bundle as the folder: ("pack", "", "hero") gives "pack/hero",
        // and ("pack", "units", "hero") gives "units/hero".
        return (string.IsNullOrEmpty(_category) ? _bundle : _category) + "/" + _name;
    }
}
