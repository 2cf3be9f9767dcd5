/*
 * Drives the main menu screen. It scrolls a tiled background, shows gold, best combo and the
 * selected unit's icon from the save data, and rotates tip texts every 5 seconds of UI time. It
 * runs a present-box cooldown that grants 20 gold when claimed, either after a confirmed prompt or
 * after a fully watched ad. It opens the option, shop, upgrade, in-app and coupon popups.
 * Purchases and pending consumptions go through InApp.InAppMgr callbacks, and the gInApp_01
 * product switches advertising off in the save data.
 */
using UnityEngine;

public class E_MainUI : Entity, IDataInfomation, UnityAdsConnect.IUnityAdsEvent
{
    /// <summary>
    /// Fetched on first use in onUpdateFromLayer and reused afterwards.
    /// </summary>
    private UIPanel             vPanel              = null;
    private Extends.Unit        vUnit               = null;

    [SerializeField]
    private UI2DSprite          vTileSprite         = null;
    public Vector2              uvAnimationRate     = new Vector2(1.0f, 0.0f);
    /// <summary>
    /// Accumulated texture offset for the tiled background; onUpdateFromLayer wraps x back below 1.
    /// </summary>
    private Vector2             uvOffset            = Vector2.zero;
    public UILabel              vGoldText           = null;
    [SerializeField]
    private TargetRenderer      vTargetRenderer     = null;
    private SaveInfomation.Unit vSaveUnit           = null;

    [SerializeField]
    private UISprite            vDownSprite         = null;
    [SerializeField]
    private UISprite            vDownTitle          = null;

    [SerializeField]
    private UILabel             vScoreText          = null;

    [SerializeField]
    private UISprite            vUPBar              = null;
    [SerializeField]
    private GameObject          vUpMenu             = null;

    private TweenPosition       vTweenDownSpriteUp;
    private TweenPosition       vTweenDownSpriteDown;
    private TweenPosition       vTweenUpSpriteTitle;
    private TweenPosition       vTweenUpSpriteTitleLoop;
    private TweenPosition       vTweenUpSpriteBar;
    private TweenPosition       vTweenUpSpriteMenu;

    /// <summary>
    /// Config entry loaded under AvailablePresentBox; its key finds the present-box cooldown record
    /// in the save data, and pushCooltimeItem receives it when the box is claimed.
    /// </summary>
    private staticData.configues            vCooltimeItem   = null;
    /// <summary>
    /// Saved cooldown record for the present box; null counts as available in
    /// isAvailablePresentBox.
    /// </summary>
    private SaveInfomation.CooltimeItem     vPresentBox     = null;
    /// <summary>
    /// Runs as a repeating 1-second check while the box cools down, because its finish callback
    /// calls onStartPresentBoxTimer again.
    /// </summary>
    private utillity.Timer                  vPresentBoxTimer= new utillity.Timer();

    public UISprite             charIcon = null;

    [SerializeField]
    private UISprite            vAdvertisingNew         = null;
    [SerializeField]
    private UISprite            vNoAdvertising          = null;

    [SerializeField]
    private UISprite            vAdvertisingBox         = null;
    [SerializeField]
    private UILabel             vCoolTime               = null;

    [SerializeField]
    private BoxCollider2D       vBoxCollider2D          = null;

    /// <summary>
    /// Set by onTouchmenu; while true, IsUpDownCk enables the menu-open tweens, otherwise it
    /// disables all six.
    /// </summary>
    public bool                 isUpDown        = false;
    
    private bool                vIsRecivConsum  = false;
    private static ulong        vCash           = 0;
    /// <summary>
    /// Static so that the static consumption chain, onRequestConsuming and onReciveConsuming, can
    /// drain it; every instance shares it.
    /// </summary>
    private static sg.Vector<InApp.ConsumInfo> vConsums = new sg.Vector<InApp.ConsumInfo>();

   

    [SerializeField]
    private UILabel             vTipLabel       = null;
    private utillity.Timer      vTipPlayTimer= new utillity.Timer();
    /// <summary>
    /// Offset added to 1001 to pick the tip label text id.
    /// </summary>
    private int                 vTipIndex   = 0;

    private bool                vIsFinish   = false;

    [SerializeField]
    private UISprite            vAdCoupon   = null;

    public E_MainUI() : base() {}

	public override void init()
	{
        vType = define.EntityType.mainui;
		base.init();
	}   
	
	public override void destroy()
	{
		base.destroy();
	}

	public override void enterLayer()
	{	
		base.enterLayer();		   
		onStart();
	}

	public override void outLayer()
	{
		base.outLayer();
	}

    public override void pushGameData()
    {
        base.pushGameData();
        conectGameData(define.GameDataType.SaveInfomation);
    }

    public override void removeGameData()
    {
        base.removeGameData();
        disconectGameData(define.GameDataType.SaveInfomation);
    }

    public override bool onBackPressed()
    {
        if(this.gameObject.activeSelf == true && null != this.gameObject.transform.parent)
        {
            // A positive world time selects the in-game branch, where back asks to leave the game
            // and consumes the press; otherwise it returns false and leaves the press unhandled.
            if(@global.sValue.gWorldTime > 0.0f) // 게임 씬은 게임 전과 후가 다르다.
            {
                @global.sFunction.requestGameOut();
                return true;
            }
        }

        return false;
    }
    #region Custum - Fuction : onUpdateFromLayer()
    public override void onUpdateFromLayer()
	{       
        
        // Both timers advance here on the UI clock, so their callbacks fire from within this
        // update.
        vPresentBoxTimer.updateTimer(@global.sFunction.uiTime);
        

		base.onUpdateFromLayer();

        if(null != vTileSprite)
        {
            // Moves by rate × frame time × 0.1. With the default rate (1, 0), x grows 0.1 per
            // second, so one full wrap takes about 10 seconds.
            uvOffset += uvAnimationRate * Time.deltaTime * 0.1f;
            if(uvOffset.x > 1.0f)
            {
                // Subtracting 1 keeps the fractional overshoot, for example 1.0012 becomes 0.0012,
                // so the scroll does not jump.
                uvOffset.x--;
            }
            vTileSprite.material.SetTextureOffset("_MainTex", uvOffset);
            if(null == vPanel)
            {
                vPanel = this.gameObject.GetComponent<UIPanel>();
            }
            // Rebuilds the panel's draw calls on every frame in which the background offset
            // changes.
            vPanel.RebuildAllDrawCalls();
        }
        vTipPlayTimer.updateTimer(@global.sFunction.uiTime);


    }

	public override void onLateUpdateFromLayer()
	{
		base.onLateUpdateFromLayer();

	}
    #endregion

    public void SetItemIcon()
    {
        SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

        // The no-advertising sprite follows isUseAdvertising: it is shown while ads are on and
        // hidden once the flag is cleared.
        if (!tSaveInfomation.isUseAdvertising)
        {
            vNoAdvertising.gameObject.SetActive(false);
        }
        else
        {
            vNoAdvertising.gameObject.SetActive(true);
        }

        // Loads a new unit from the selected unit on each call and uses its code as the icon
        // sprite name.
        vUnit = new Extends.Unit();
        vUnit.load(tSaveInfomation.selectUnit);
        charIcon.spriteName = vUnit.code;
    
    }

    private void onStart()
    {
        // Tweens are picked by their position in GetComponents order, so component order on each
        // object matters: the title uses index 2 for the one-shot tween and 1 for the loop, and
        // therefore needs at least three.
        TweenPosition[] tDownSpriteTweens = vDownSprite.gameObject.GetComponents<TweenPosition>();
        vTweenDownSpriteUp = tDownSpriteTweens[0];
        vTweenDownSpriteDown = tDownSpriteTweens[1];

        TweenPosition[] tDownTitleTweens = vDownTitle.gameObject.GetComponents<TweenPosition>();
        vTweenUpSpriteTitle = tDownTitleTweens[2];
        vTweenUpSpriteTitleLoop = tDownTitleTweens[1];

        TweenPosition[] tUpBarTweens = vUPBar.gameObject.GetComponents<TweenPosition>();
        vTweenUpSpriteBar = tUpBarTweens[0];

        TweenPosition[] tUpMenuTweens = vUpMenu.gameObject.GetComponents<TweenPosition>();
        vTweenUpSpriteMenu = tUpMenuTweens[0];

        SetItemIcon();
        onStartTip();

        onStartADCoupon();

        SingletonObject<SoundMgr>.instance.playBGMFromWorld("MainScene_BGM");
    }

    public void readFromDataInfomation(GameData _GameData)
    {
        define.GameDataType tDateType = _GameData.p_DataType;

        if(tDateType == define.GameDataType.SaveInfomation)
        {
            SaveInfomation tGameData    = _GameData as SaveInfomation;
            ulong tGoldValue            = tGameData.gold;
            // Reloads the cooldown record before the labels refresh, so the box state follows the
            // newest save.
            onParserPresentBox();
            onStartPresentBoxTimer();
            vScoreText.text = tGameData.highCombo.ToString();
            vGoldText.text = tGoldValue.ToString();
            SetItemIcon();
        }
    }

    public void updateFromDataInfomation(GameData _GameData)
    {
        define.GameDataType tDateType = _GameData.p_DataType;

        if(tDateType == define.GameDataType.SaveInfomation)
        {
            SaveInfomation tGameData    = _GameData as SaveInfomation;
            ulong tGoldValue            = tGameData.gold;
            onParserPresentBox();
            onStartPresentBoxTimer();
            vScoreText.text = tGameData.highCombo.ToString();
            vGoldText.text = tGoldValue.ToString();
            // Unlike the first read, an update reapplies the menu tween state, which needs the
            // tweens that onStart caches.
            IsUpDownCk();
            SetItemIcon();
        }
    }

    public void onGoNextScene()
    {
    }

    public void onTouchmenu()
    {
        // Nothing in this class sets it back to false, so later save updates keep reapplying the
        // opened tween state.
        isUpDown = true;
        IsUpDownCk();
    }

    public void IsUpDownCk()
    {
        if (isUpDown == true)
        {
            vTweenDownSpriteDown.enabled = true;
            vTweenDownSpriteUp.enabled = false;

            vTweenUpSpriteTitleLoop.enabled = false;
            vTweenUpSpriteTitle.enabled = true;

            vTweenUpSpriteBar.enabled = true;
            vTweenUpSpriteMenu.enabled = true;
        }
        else
        {
            vTweenDownSpriteDown.enabled = false;
            vTweenDownSpriteUp.enabled = false;

            vTweenUpSpriteTitleLoop.enabled = false;
            vTweenUpSpriteTitle.enabled = false;

            vTweenUpSpriteBar.enabled = false;
            vTweenUpSpriteMenu.enabled = false;
        }
    }

    public void onGoOption()
    {
        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "optionui", "optionui");
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Open");
    }

    public void onGoShop()
    {
        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "characterui", "characterui");
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Open");
    }

    public void onGoItemui()
    {
        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "upgradeui", "upgradeui");
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Open");
    }

    public void onGoInappui()
    {
        GameObject tObj = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "inappui", "inappui");
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Open");
    }

    public void selectButton(bool _value)
    {
        SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

        // Only a yes answer acts. With ads on, the reward waits for onResult. Without ads, the
        // claim is granted at once: a cooldown record is pushed, 20 gold is added and saved, and
        // the countdown restarts.
        if (_value == true)
        {
            if (tSaveInfomation.isUseAdvertising == true)
            {
                SingletonObject<AdvertisingMgr>.instance.onShow(this);
            }
            else
            {
                vPresentBox = tSaveInfomation.pushCooltimeItem(vCooltimeItem);
                tSaveInfomation.gold += 20;
                tSaveInfomation.onSave();
                onStartPresentBoxTimer();
            }
        }
    }

    public void onPresentBox()
    {
        SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
       
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Open");

        if (true == @global.sFunction.isAvailableNetwork)
        {
            if(tSaveInfomation.isUseAdvertising == true)
            {
                // With ads on, the prompt opens only when an ad is ready and the cooldown has
                // ended; otherwise the tap only plays the sound. Without network, a notice is
                // shown instead.
                if(SingletonObject<AdvertisingMgr>.instance.isReady == true && this.isAvailablePresentBox() == true)
                    E_YesOrNoBox.create(@global.sFunction.onLabelLoadText(33), selectButton);
            }
            else
            {
                E_YesOrNoBox.create(@global.sFunction.onLabelLoadText(34), selectButton);
            }
  
        }
        else
            E_OkBox.create(string.Empty, @global.sFunction.onLabelLoadText(55));

    
    }


    public void onParserPresentBox()
    {
        StaticDataInfomation    tStaticData = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
        SaveInfomation          tSaveData   = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

      
        // The entry's key selects the cooldown record on the next line; a null record leaves the
        // box available.
        vCooltimeItem = tStaticData.configues.get("AvailablePresentBox");
        

        vPresentBox = tSaveData.getCooltimeItem(vCooltimeItem.key);
        onStartPresentBoxTimer();
    }

    public void onStartPresentBoxTimer()
    {
        // When available, the box shows the new badge, hides the countdown, turns white and
        // accepts taps. While cooling down, it shows mm:ss, turns gray, blocks taps and schedules
        // a recheck in 1 second.
        if(this.isAvailablePresentBox() == true)
        {
            vAdvertisingNew.gameObject.SetActive(true);
            vCoolTime.gameObject.SetActive(false);
            vAdvertisingBox.color = Color.white;
            // 쿨타임이 끝났다.
            vBoxCollider2D.enabled = true;
        }
        else
        {
            vCoolTime.gameObject.SetActive(true);
            vAdvertisingNew.gameObject.SetActive(false);
            vBoxCollider2D.enabled = false;
            // 쿨타임이 돌고있움.
            vAdvertisingBox.color = Color.gray;
            System.TimeSpan tSpan = vPresentBox.cooltimeEnd - System.DateTime.UtcNow;
            // Minutes come from the floored total minutes, so long spans exceed 59: 1 h 5 min 7 s
            // displays as 65:07.
            vCoolTime.text = @global.sFunction.toString("{0:D2}:{1:D2}", Mathf.FloorToInt((float)tSpan.TotalMinutes), tSpan.Seconds);
            // Each 1-second timer finishes into onFinishPresentBoxTimer, which returns here, so
            // the label refreshes once a second until the cooldown ends and the available branch
            // is taken.
            vPresentBoxTimer.onStartTimer(1.0f, onUpdatePresentBoxTimer, onFinishPresentBoxTimer);  
        }
    }

    /// <summary>
    ///  PresentBox 제공 상태인지 알려준다..
    /// </summary>
    public bool isAvailablePresentBox()
    {
        if (null == vPresentBox)
            return true;

        // Uses UtcNow, the same clock the countdown subtraction uses.
        return vPresentBox.cooltimeEnd <= System.DateTime.UtcNow;
    }



    public void onUpdatePresentBoxTimer(float _deltaTime)
    {
   
    }

    public void onFinishPresentBoxTimer()
    {
        this.onStartPresentBoxTimer();
    }

    
    public void onADInapp()
    {
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Open");
        // Starts a purchase of gInApp_01; the outcome arrives in onReciveBuy.
        InApp.InAppMgr.requestBuyProductInfo(InApp.InAppMgr.gInApp_01, onReciveBuy);
    }

    private void onPressRecoverButton(bool _value)
    {
        if(true == _value)
        {
            // 소비할 아이템이 존재하는지 서버에 요청한다.
            onRequstConsumingList();
        }
        else
        {
            // 구입창을 띄운다.

            InApp.InAppMgr.requestBuyProductInfo(InApp.InAppMgr.gInApp_01, onReciveBuy);
        }
    }

    /// <summary>
    // 아이템을 소비한다.
    /// </summary>
    private void onRequstConsumingList()
    {
        InApp.InAppMgr.requestConsumingProductInfo(onReciveConsumingList);    
    }

    /// <summary>
    // 소비할 아이템이 있는지 결과에 대한 리시버.
    /// </summary>
    private void onReciveConsumingList(System.Collections.Generic.List<InApp.ConsumInfo> _list, object _origin)
    {
        // Clears the list before refilling it so that entries from an earlier request are not
        // handled twice; a null list leaves it empty, and the chain stops on its first pop.
        vIsRecivConsum = true;
        vConsums.allRemove();
        if (null != _list)
        {
           
            vConsums.push(_list);
        }

        onRequestConsuming();
    }

    /// <summary>
    ///  소비 아이템을 차례대로 소비한다.
    /// </summary>
    private static void onRequestConsuming()
    {
        // Pops one pending entry per step. Each step continues the chain, either directly or
        // through onReciveConsuming, so the queue drains in order until frontPop yields null.
        InApp.ConsumInfo tConsumInfo = vConsums.frontPop();
        if (null != tConsumInfo)
        {
            // Products other than gInApp_01 are consumed through the store. gInApp_01 is not
            // consumed; it only clears the advertising flag, after which the chain moves to the
            // next entry.
            if (false == InApp.InAppMgr.gInApp_01.Equals(tConsumInfo.vProductInfo.vProductId))
            {
                // 구입했던 아이템을 소비합니다.
                InApp.InAppMgr.requestConsuming(tConsumInfo.vOrigin, null, onReciveConsuming);
            }
            else
            {
                SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
                if(InApp.InAppMgr.gInApp_01.Equals(tConsumInfo.vProductInfo.vProductId) == true)
                {
                    tSaveInfomation.isUseAdvertising = false;
                    tSaveInfomation.onSave();
                }
                onRequestConsuming();
            }
        }
    }

    /// <summary>
    ///  아이템 소비에 대한 결과 메시지.
    /// </summary>
    private static void onReciveConsuming(InApp.ProductInfo _productInfo, object _origin)
    {
        if (null != _productInfo && null != _origin)
        {
            SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
        }

        // Moves to the next queued entry whatever the consumption result was.
        onRequestConsuming();
    }


    /// <summary>
    ///  구입한 아이템에 대한 결과를 처리한다.
    /// </summary>
    private void onReciveBuy(InApp.ProductInfo _productInfo, object _value)
    {
        /// 구입한 진행사항을 저징하고 처리한다.
           
        if(null != _productInfo)
        {   
            // gInApp_01 is kept and switches advertising off; any other product is consumed right
            // after purchase, with the result sent to onReciveBuyConsum.
            if (true == InApp.InAppMgr.gInApp_01.Equals(_productInfo.vProductId))
            {
                SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
                if(_productInfo.vProductId.Equals(InApp.InAppMgr.gInApp_01) == true)
                {
                    tSaveInfomation.isUseAdvertising = false;
                    tSaveInfomation.onSave();
                }
            }
            else
            {
                InApp.InAppMgr.requestConsuming(_value, _productInfo, onReciveBuyConsum);
            }
            
        }
    }

    private void onReciveBuyConsum(InApp.ProductInfo _productInfo, object _value)
    {
        if (null == _productInfo)
            return;

        SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
    }

    public void onGoGame()
    {
        @global.sFunction.setScene(define.SceneType.game);

        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Open");
    }


    #region Custum - Fuction : onResult(UnityAdsConnect.Advertising _object, UnityAdsConnect.eResult _result)
    public void onResult(UnityAdsConnect.Advertising _object, UnityAdsConnect.eResult _result)
    {
        switch (_result)
        {
            case UnityAdsConnect.eResult.skip:
                break;
            case UnityAdsConnect.eResult.failed:
                break;
            case UnityAdsConnect.eResult.expired:
                break;
            // Only a fully watched ad grants the reward; skip, failure and expiry leave the
            // cooldown and gold untouched.
            case UnityAdsConnect.eResult.ok:
                {
                    SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
                    vPresentBox = tSaveInfomation.pushCooltimeItem(vCooltimeItem);
                    tSaveInfomation.gold += 20;
                    tSaveInfomation.onSave();
                    // The countdown restart is queued through EventActionMgr and is not called
                    // directly from this ad callback.
                    EventActionMgr.eventPush(EventAction.createWithNone(onStartPresentBoxTimer));
                    
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// 팁을 출력한다.
    /// </summary>
    private void onStartTip()
    {
        // The integer form of Random.Range excludes the upper bound, so the first tip id is
        // between 1001 and 1010.
        vTipIndex = UnityEngine.Random.Range(0, 10);
        vTipLabel.text = @global.sFunction.onLabelLoadText(1001 + vTipIndex);
        vTipPlayTimer.onStartTimer(5.0f, onEndTip);	
    }

    private void onEndTip()
    {

        vTipIndex++;
        // The index wraps only after passing 10, so the rotation covers ids 1001 through 1011:
        // index 10 shows 1011, then 11 resets to 0.
        if(vTipIndex > 10)
        {
            vTipIndex = 0;
        }
        vTipLabel.text = @global.sFunction.onLabelLoadText(1001 + vTipIndex);
        // Rearms itself, giving a new tip every 5 seconds of UI time.
        vTipPlayTimer.onStartTimer(5.0f, onEndTip);	
    }

    #region Common - Fuction : onPressedRank()
    public void onPressedRank()
    {
        onCheckGameCenterLogin();
    }
    #endregion

    #region Common - Fuction : onCheckGameCenterLogin()
    private void onCheckGameCenterLogin()
    {
        if(@global.sFunction.isAvailableNetwork)
        {
            // When logged in, the score leaderboard opens directly; otherwise the user is asked
            // first.
            if (GameCenter.GameCenter.isLogin == true)
                GameCenter.GameCenter.requestLeaderboardView(GameCenter.GameCenter.gScoreRank, true);
            else
                E_YesOrNoBox.create(@global.sFunction.toString(@global.sFunction.onLabelLoadText(30)), onReciveGameCenterLogin);
        }
        else
            E_OkBox.create(string.Empty, @global.sFunction.onLabelLoadText(55));
    }
    #endregion

    #region Common - Fuction : onReciveGameCenterLogin(bool _value)
    private void onReciveGameCenterLogin(bool _value)
    {
        if(_value == true)
        {
            // The leaderboard request follows the login request at once, without waiting for a
            // login result.
            GameCenter.GameCenter.requestLogin();
            GameCenter.GameCenter.requestLeaderboardView(GameCenter.GameCenter.gScoreRank, true);
        }
    }
    #endregion


    #region Common - Fuction : onRequestScore(int _value)
    private void onRequestScore(int _value)
    {
    }
    #endregion

    #region Common - Fuction : onReciveScore(bool _value)
    private void onReciveScore(bool _value)
    {
        // Any answer to the score prompt leads to the sponsor-rank question.
        E_YesOrNoBox.create(@global.sFunction.onLabelLoadText(3002), onReciveSponsorRank);
    }
    #endregion

    #region Common - Fuction : onReciveSponsorRank(bool _value)
    private void onReciveSponsorRank(bool _value)
    {
        if (_value == true)
        {
        }
    }
    #endregion

    /// <summary>
    /// 광고 쿠폰을 출력한다.
    /// </summary>
    private void onStartADCoupon()
    {
        StaticDataInfomation    tStatic     = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>();
        staticData.CouponReward tCoupon     = null;
        tCoupon = tStatic.couponReward.get(1);
        
        // The coupon sprite is shown first and then hidden by onCheckADCoupon when the save data
        // reports the coupon period as over.
        vAdCoupon.gameObject.SetActive(true);
        onCheckADCoupon();
    }

    public void onCheckADCoupon()
    {
        SaveInfomation tSave = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>();
        if (false == tSave.onCheckCouponReward(true))
        {
            // 게시 기간이 지났을 경우.
            vAdCoupon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 광고 쿠폰을 눌러을 경우 생성된 팝업 호출.
    /// </summary>
    public void onClickADCoupon()
    {
        StaticDataInfomation tStatic = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>();
        staticData.CouponReward     tCoupon = null;
        tCoupon = tStatic.couponReward.get(1);
        // Passes coupon reward 1 to the popup created from the mainui couponpopup prefab.
        GameObject tAdCouponPopup = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "mainui", "couponpopup");
        E_CouponPopupUI tPopup = tAdCouponPopup.GetComponent<E_CouponPopupUI>();

        tPopup.onParser(tCoupon);
    }


}
