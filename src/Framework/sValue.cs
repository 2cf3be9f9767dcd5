using UnityEngine;

// The game's shared values. Reached as global::sValue and as global.sValue (namespace global).
public class sValue
{
    protected sValue()
    {
    }

    public static InstallObject gInstallObject = null;

    // the design resolution the screen is scaled to
    public static float gPixedResolutionWidth = 720.0f;
    public static float gPixedResolutionHeight = 1280.0f;
    public static float gPixelPerUnits = 100.0f;

    public static int gResolutionWidth = 720;
    public static int gResolutionHeight = 1280;
    public static float gResolutionWidthPerHeight = 0.5625f;
    public static float gResolutionHeightPerWidth = 1.7777f;
    public static float gResolutionPerWidth = 1.0f;
    public static float gResolutionPerHeight = 1.0f;

    // time scales of the world and the UI (0 = paused)
    public static float gWorldTime = 1.0f;
    public static float gUITime = 1.0f;
    public static float gMapSpeed = 0.5f;

    // "no value" for vector parsers
    public static Vector3 gEmptyVector3 = new Vector3(float.MinValue, float.MinValue, float.MinValue);

    // files
    public static string gLocalData = "DigHero.db";
    public static string gOriginStaticData = "staticdata.db";
    public static string gCryptoSalt = "DigHero";

    public static string p_gStaticData
    {
        get { return "staticdata.bytes"; }
    }
}

namespace global
{
    public class sValue : global::sValue
    {
    }
}
