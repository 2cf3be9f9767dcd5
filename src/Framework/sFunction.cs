/*
 * Static helpers used across the game for scene changes and quitting, scaled frame time, text
 * lookup and formatting, file paths, vectors, and bounds. The time and scene helpers read the
 * globals in sValue, mainly gInstallObject and the time scales. The nested global.sFunction lets
 * the same statics be reached through that namespace.
 */
using UnityEngine;

// The game's shared functions. Reached as global::sFunction and as global.sFunction (namespace global).
public class sFunction
{
    /// <summary>
    /// A protected constructor blocks instances but still allows global.sFunction to derive from
    /// this class.
    /// </summary>
    protected sFunction()
    {
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // scene and application

    //-------------------------------------------------------------------
    public static void setScene(define.SceneType _type)
    {
        // Assumes sValue.gInstallObject has been set. If it is null, this call throws.
        sValue.gInstallObject.loadScene(_type);
    }

    //-------------------------------------------------------------------
    // the quit dialog: yes leaves the game
    public static void requestGameOut()
    {
        // The dialog's message is entry 3 of the static text table. If that entry is missing, the
        // message is empty.
        E_GameOut.create(0, onLabelLoadText(3), onReciveGameOut);
    }

    //-------------------------------------------------------------------
    private static void onReciveGameOut(bool _yes)
    {
        if (_yes)
        {
            // Only a yes answer leaves the game. A no answer closes the dialog with no effect.
            sValue.gInstallObject.goGameOut();
        }
    }

    //-------------------------------------------------------------------
    public static bool isAvailableNetwork
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    //-------------------------------------------------------------------
    // true when the store's version is newer than the app's ("1.2.3" style)
    public static bool isUpdateVersion(string _appVersion, string _storeVersion)
    {
        System.Version kApp, kStore;
        // The versions are compared as System.Version, part by part and as numbers. "1.10.0" is
        // newer than "1.2.3", although a string comparison would order them the other way. "1.2.0"
        // is newer than "1.2", because a missing part counts below 0. Either string failing to
        // parse gives false, which means no update.
        if (System.Version.TryParse(_appVersion, out kApp) == false || System.Version.TryParse(_storeVersion, out kStore) == false)
        {
            return false;
        }
        return kStore > kApp;
    }

    //-------------------------------------------------------------------
    public static void debugLog(string _message)
    {
        Debug.Log(_message);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // time

    //-------------------------------------------------------------------
    public static float deltaTime
    {
        // Before an install object exists this falls back to Unity's own frame delta.
        get { return sValue.gInstallObject != null ? sValue.gInstallObject.p_DeltaTime : Time.deltaTime; }
    }

    //-------------------------------------------------------------------
    public static float worldTime
    {
        // For example, a deltaTime of 0.016 with gWorldTime 0.5 gives 0.008, and gWorldTime 0
        // gives 0, which freezes the world.
        get { return deltaTime * sValue.gWorldTime; }
    }

    //-------------------------------------------------------------------
    public static float uiTime
    {
        get { return deltaTime * sValue.gUITime; }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // text and files

    //-------------------------------------------------------------------
    public static string onLabelLoadText(int _id)
    {
        StaticDataInfomation kStatic = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
        staticData.textTranslation kText = kStatic != null ? kStatic.textTranslations.get((ulong)_id) : null;
        // Returns an empty string, not null, when the static data or the text entry is missing.
        return kText != null ? kText.name : string.Empty;
    }

    //-------------------------------------------------------------------
    public static string toString(string _format, params object[] _args)
    {
        return string.Format(_format, _args);
    }

    //-------------------------------------------------------------------
    public static string moneyToString(ulong _value)
    {
        // The thousands separator is fixed by the invariant culture, so 1234567 becomes
        // "1,234,567" on every device.
        return _value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
    }

    //-------------------------------------------------------------------
    public static string getWriteFolder(string _name)
    {
        // CreateDirectory does nothing when the folder exists. It is called so that the path
        // returned next can be written to on first run.
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        return System.IO.Path.Combine(Application.persistentDataPath, _name);
    }

    //-------------------------------------------------------------------
    // the address AssetsMgr.loadPathBuffer reads a StreamingAssets file from
    public static string getStreamingAssetsFromWWW(string _name)
    {
        return "file://" + System.IO.Path.Combine(Application.streamingAssetsPath, _name);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // transform and vectors

    //-------------------------------------------------------------------
    public static void initTansform(Transform _transform)
    {
        // Rotation is left as it is. Only position and scale are reset.
        _transform.localPosition = Vector3.zero;
        _transform.localScale = Vector3.one;
    }

    //-------------------------------------------------------------------
    public static Vector3 toVector3(float _x, float _y)
    {
        return new Vector3(_x, _y, 0.0f);
    }

    //-------------------------------------------------------------------
    public static Vector3 toVector3(float _x, float _y, float _z)
    {
        return new Vector3(_x, _y, _z);
    }

    //-------------------------------------------------------------------
    public static Vector3 toVector3(Vector2 _value)
    {
        return new Vector3(_value.x, _value.y, 0.0f);
    }

    //-------------------------------------------------------------------
    public static Vector2 toVector2(float _x, float _y)
    {
        return new Vector2(_x, _y);
    }

    //-------------------------------------------------------------------
    // world units per design pixel
    public static float getResolusionPerUnits()
    {
        // With gPixelPerUnits 100 this is 0.01, so one design pixel is 0.01 world units.
        return 1.0f / sValue.gPixelPerUnits;
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // bounds

    //-------------------------------------------------------------------
    public static Bounds getSprite(GameObject _object)
    {
        SpriteRenderer kRenderer = _object.GetComponent<SpriteRenderer>();
        // Without a SpriteRenderer the result is a zero-size box at the object's position, not an
        // exception.
        return kRenderer != null ? kRenderer.bounds : new Bounds(_object.transform.position, Vector3.zero);
    }

    //-------------------------------------------------------------------
    public static Bounds getSprite(SpriteRenderer _renderer)
    {
        return _renderer.bounds;
    }

    //-------------------------------------------------------------------
    // grows the bounds over every renderer under the root
    public static void getBoundsEncapsulate(GameObject _root, ref Bounds _bounds)
    {
        // A zero-size bounds counts as empty. The first renderer then replaces it, so the origin
        // is not pulled in. For example, renderers centred at (2,0) and (4,0) give bounds centred
        // at (3,0), not bounds stretched back to (0,0). With no renderers the bounds stay
        // unchanged.
        bool kFirst = _bounds.size == Vector3.zero;
        foreach (Renderer kRenderer in _root.GetComponentsInChildren<Renderer>())
        {
            if (kFirst)
            {
                _bounds = kRenderer.bounds;
                kFirst = false;
            }
            else
            {
                _bounds.Encapsulate(kRenderer.bounds);
            }
        }
    }

    //-------------------------------------------------------------------
    // the four corners in EGizmoConner order: min, maxY, max, maxX
    public static Vector3[] getBoundConner(Bounds _bounds)
    {
        Vector3 kMin = _bounds.min;
        Vector3 kMax = _bounds.max;
        // z is set to 0 on all four corners, so the corners describe the 2D outline only.
        return new Vector3[] { new Vector3(kMin.x, kMin.y, 0.0f), new Vector3(kMin.x, kMax.y, 0.0f), new Vector3(kMax.x, kMax.y, 0.0f), new Vector3(kMax.x, kMin.y, 0.0f) };
    }

    //-------------------------------------------------------------------
    public static bool boxCollider2D(BasicCollider _collider1, BasicCollider _collider2)
    {
        if (_collider1 == null || _collider2 == null)
        {
            return false;
        }
        // A null on either side counts as no collision, and the corner test is never reached.
        return utillity.sFunction.isCollider2D(_collider1.worldConner, _collider2.worldConner);
    }

    //-------------------------------------------------------------------
    public static void setShaderIntensity(SpriteRenderer _renderer, float _value)
    {
        // Renderer.material gives this renderer its own material instance, so other renderers that
        // share the material keep their intensity.
        _renderer.material.SetFloat("_Intensity", _value);
    }
}

namespace global
{
    /// <summary>
    /// Adds no members. It exists so that the same statics can be reached as global.sFunction.
    /// </summary>
    public class sFunction : global::sFunction
    {
    }
}
