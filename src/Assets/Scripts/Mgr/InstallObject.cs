/*
 * Starts the game from one persistent GameObject and handles scene changes. The constructor
 * publishes the component as sValue.gInstallObject, and Awake sets frame rate, sleep and
 * loading-priority options and adds an ErrorReport. Start derives the resolution values in sValue,
 * keeps the object across scene loads, reads each manager's instance and loads the logo scene.
 * loadScene builds a SceneLoader for the requested type and queues its loadScene enumerator
 * through EventActionMgr with finishLoadScene alongside; finishLoadScene in turn queues
 * destruction of the previous loader. p_DeltaTime and p_Time give frame time and total time scaled
 * by the adjustable factor vDelta.
 */
using UnityEngine;
using System.Collections;

public class InstallObject : MonoBehaviour, IUnityBehaviour, IUnitySystem
{
    /// <summary>
    /// Length in seconds of each averaging window in FrameUpdate.
    /// </summary>
    public float updateInterval = 0.5F;

    private float accum = 0;
    private int frames = 0;
    private float timeleft;

    protected SceneLoader vSceneLoader = null;
    protected SceneLoader vPrevSceneLoader = null;

    private float vDeltaTime = 0.0f;
    private float vTime = 0.0f;
    /// <summary>
    /// Multiplier used by p_DeltaTime and p_Time; a value of 1 leaves time unscaled.
    /// </summary>
    private float vDelta = 1.0f;

    public InstallObject()
    {
        // Runs when the component is constructed, so the global reference exists before Awake.
        global::sValue.gInstallObject = this;
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 선언 부분.

    //-------------------------------------------------------------------
    public void Awake()
    {
        // Asks for 60 frames per second, keeps the screen from dimming, and gives background asset
        // loading low priority.
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.backgroundLoadingPriority = ThreadPriority.Low;

        //fps
        timeleft = updateInterval;

        gameObject.AddComponent<ErrorReport>();
    }

    //-------------------------------------------------------------------
    public void OnDestroy()
    {
    }

    //-------------------------------------------------------------------
    public void Start()
    {
        onSettingScreen();
        // Keeps this object alive across scene loads, so the scene loaders and timing properties
        // stay reachable.
        DontDestroyOnLoad(gameObject);

        // The locals are never used afterwards. What happens here is the access of each manager's
        // instance property, in this order, before the logo scene is loaded.
        ClassObjectPool kClassObjectPool = ClassObjectPool.instance;
        EventActionMgr kEventActionMgr = EventActionMgr.instance;
        AssetsMgr kAssetsMgr = AssetsMgr.instance;
        GameDataMgr kGameDataMgr = GameDataMgr.instance;
        LayerMgr vLayerMgr = LayerMgr.instance;
        SoundMgr vSoundMgr = SoundMgr.instance;
        TouchMgr kTouchMgr = TouchMgr.instance;

        ProtocolPool kProtocolPool = ProtocolPool.instance;
        AdvertisingMgr vAdvertisingMgr = AdvertisingMgr.instance;

        loadScene(define.SceneType.logo);
    }

    //-------------------------------------------------------------------
    public void Update()
    {
    }

    //-------------------------------------------------------------------
    public void LateUpdate()
    {
    }

    //-------------------------------------------------------------------
    public void onGarbegeCollection()
    {

    }
    //-------------------------------------------------------------------
    public void OnEnable()
    {
    }

    //-------------------------------------------------------------------
    public void OnDisable()
    {
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 처리 부분.

    //-------------------------------------------------------------------
    private void onSettingScreen()
    {
        // Scales the screen so that its longer side matches the fixed design size. A landscape
        // screen uses gPixedResolutionWidth; a portrait screen uses gPixedResolutionHeight.
        float kScreenWidth = Screen.width;
        float kScreenHeight = Screen.height;
        float kFinalRate = 0f;

        if (kScreenWidth > kScreenHeight)
        {
            kFinalRate = sValue.gPixedResolutionWidth / kScreenWidth;
        }
        else
        {
            kFinalRate = sValue.gPixedResolutionHeight / kScreenHeight;
        }

        // For a 1920x1080 screen with a gPixedResolutionWidth of 1280, the rate is 1280/1920 =
        // 0.667. That gives 1280x720 and a width-per-height of 1.778.
        kScreenWidth = kScreenWidth * kFinalRate;
        kScreenHeight = kScreenHeight * kFinalRate;

        sValue.gResolutionWidth = Mathf.RoundToInt(kScreenWidth);
        sValue.gResolutionHeight = Mathf.RoundToInt(kScreenHeight);
        sValue.gResolutionWidthPerHeight = kScreenWidth / kScreenHeight;
        sValue.gResolutionHeightPerWidth = kScreenHeight / kScreenWidth;

        // A per-axis factor of 2 or more is halved once only: 2.5 becomes 1.25, and 4 becomes 2.
        if (kFinalRate >= 2)
        {
            kFinalRate *= 0.5f;
        }

        sValue.gResolutionPerWidth = kFinalRate;

        // Uses the scaled height, not the raw screen height. In portrait that height already
        // equals gPixedResolutionHeight, so this rate comes out at about 1.
        kFinalRate = sValue.gPixedResolutionHeight / kScreenHeight;

        if (kFinalRate >= 2)
        {
            kFinalRate *= 0.5f;
        }

        sValue.gResolutionPerHeight = kFinalRate;
    }

    //-------------------------------------------------------------------
    void FrameUpdate()
    {
        // Counts down the window. accum adds timeScale divided by the frame delta, frames counts
        // frames, and both reset when the window runs out.
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // 기타 부분.

    //-------------------------------------------------------------------
    public void OnApplicationFocus(bool _FocusStatus)
    {
    }

    //-------------------------------------------------------------------
    public void OnApplicationPause(bool _PauseStatus)
    {
    }

    //-------------------------------------------------------------------
    public void OnApplicationQuit()
    {
        // Destroys the persistent object when the application quits.
        Destroy(gameObject);
    }

    //-------------------------------------------------------------------
    public SceneLoader p_SceneLoader
    {
        get
        {
            return vSceneLoader;
        }
    }

    //-------------------------------------------------------------------
    public SceneLoader p_PrevSceneLoader
    {
        get
        {
            return vPrevSceneLoader;
        }
    }

    //-------------------------------------------------------------------
    public void initScene()
    {
        vSceneLoader = null;
    }

    //-------------------------------------------------------------------
    public void destroyScene()
    {
        // Destroys only the current loader; vPrevSceneLoader is left as it is.
        if (vSceneLoader != null)
        {
            vSceneLoader.destroy();
        }
        vSceneLoader = null;
    }

    //-------------------------------------------------------------------
    public void loadScene(define.SceneType _Type)
    {
        // Remembers the outgoing loader so finishLoadScene can destroy it once the new one has
        // loaded.
        vPrevSceneLoader = vSceneLoader;

        switch (_Type)
        {
            case define.SceneType.logo:
                vSceneLoader = new LogoSceneLoader();
                break;
            case define.SceneType.title:
                vSceneLoader = new TitleSceneLoader();
                break;
            // patch and login assign nothing, so vSceneLoader keeps the loader that was current.
            case define.SceneType.patch:
                break;
            case define.SceneType.login:
                break;
            case define.SceneType.main:
                vSceneLoader = new MainSceneLoader();
                break;
            case define.SceneType.game:
                vSceneLoader = new GameSceneLoader();
                break;
        }

        if (vSceneLoader != null)
        {
            // The loader's loadScene enumerator is stepped through EventActionMgr.
            // finishLoadScene, wrapped as an EventAction, is passed alongside it.
            EventActionMgr.eventPush(EventAction.createCoroutine(vSceneLoader.loadScene(), EventAction.createWithNone(finishLoadScene)));
        }
    }

    //-------------------------------------------------------------------
    public void ExecuteAfterCoroutine(IEnumerator coroutine, System.Action action)
    {
        StartCoroutine(ExecuteAfterCoroutineActual(coroutine, action));
    }

    //-------------------------------------------------------------------
    public IEnumerator ExecuteAfterCoroutineActual(IEnumerator coroutine, System.Action action)
    {
        // Runs the given coroutine on this component and waits for it to finish before calling the
        // optional action.
        yield return StartCoroutine(coroutine);
        if (action != null)
        {
            action();
        }
    }

    //-------------------------------------------------------------------
    public void startLoadScene()
	{

	}

    //-------------------------------------------------------------------
    public void finishLoadScene()
    {
        if (vPrevSceneLoader != null)
        {
            // Queued as an event rather than called directly, so the old loader is destroyed
            // through EventActionMgr instead of inside this callback.
            EventActionMgr.eventPush(EventAction.createWithNone(vPrevSceneLoader.destroy));
        }
    }

    //-------------------------------------------------------------------
    public void netWorkSystemError(string _Error)
    {
        // Null or empty text shows nothing. Any other text opens a network error box whose confirm
        // button quits the app.
        if (_Error != null && _Error.Length > 0)
        {
            E_OkBox.create("에러", "네트워크 환경이 좋지 못합니다. 원할한 네트워크 환경에서 다시 접속해 주세요!", goGameOut);
        }
    }

    //-------------------------------------------------------------------
    public void goLogoScene()
    {
        global::sFunction.setScene(define.SceneType.logo);
    }

    //-------------------------------------------------------------------
    public void goGameOut()
    {
        Application.Quit();
    }

    //-------------------------------------------------------------------
    private void updateDeltaTime()
    {
        vDeltaTime = Time.deltaTime;
        vTime = Time.time;
    }

    //-------------------------------------------------------------------
    public float p_Delta
    {
        get { return vDelta; }
        set { vDelta = value; }
    }

    //-------------------------------------------------------------------
    public float p_DeltaTime
    {
        get { float kFrameDeltaTime = Time.deltaTime;
        // The frame delta is capped at 0.05 s before scaling: a 0.1 s frame with vDelta 0.5 gives
        // 0.025.
        if (kFrameDeltaTime >= 0.05f)
        {
            kFrameDeltaTime = 0.05f;
        }
        return kFrameDeltaTime * vDelta; }
    }

    //-------------------------------------------------------------------
    public float p_Time
    {
        // Scales the whole elapsed time, so changing vDelta moves p_Time at once. At Time.time 10,
        // changing vDelta from 1 to 0.5 drops p_Time from 10 to 5.
        get { return Time.time * vDelta; }
    }
}
