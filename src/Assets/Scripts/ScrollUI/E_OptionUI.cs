/*
 * Runs the options popup. It mirrors the saved sound and vibration settings in paired on/off
 * objects, toggles and saves them, and routes buttons to cloud save and load, store and social
 * pages, the gallery and closing. init asks the device whether it can vibrate and, if it cannot,
 * forces the saved vibration setting off. The private flags sOnoff and vOnoff are true while the
 * matching setting is off, and enterLayer must set them from the save data before the toggle
 * handlers rely on them.
 */
using UnityEngine;

public class E_OptionUI : Entity
{
    public GameObject sOn;
    public GameObject sOff;
    public GameObject vOn;
    public GameObject vOff;

    /// <summary>
    /// True means the setting is currently off, so the next touch turns it on.
    /// </summary>
    private bool sOnoff = false;
    private bool vOnoff = false;

	public UILabel helpLabel = null;

	/// <summary>
	/// Device answer to the vibration-support request; stays true until the reply arrives.
	/// </summary>
	private bool	vHasVibrate		= true;

    public E_OptionUI() : base() { }

    public override void init()
    {
        vType = define.EntityType.optionui; 

        base.init();

		// Asks once per init; the answer is handled in onRecivetHasVibrate.
		onRequestHasVibrate();
    }

    public override void destroy()
    {
        base.destroy();
    }

    public override void enterLayer()
    {
        base.enterLayer();

        SaveInfomation tGameData = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

        // Shows one object of each pair and stores the inverted flag: sound off gives sOnoff true,
        // and sound on gives false.
        if(tGameData.sound == false)
        {
            sOff.gameObject.SetActive(true);
            sOn.gameObject.SetActive(false);
            sOnoff = true;
        }
        else if(tGameData.sound == true)
        {
            sOn.gameObject.SetActive(true);
            sOff.gameObject.SetActive(false);         
            sOnoff = false;
        }

        if(tGameData.vibator == false)
        {
            vOff.gameObject.SetActive(true);
            vOn.gameObject.SetActive(false);
            vOnoff = true;
        }
        else if(tGameData.vibator == true)
        {
            vOn.gameObject.SetActive(true);
            vOff.gameObject.SetActive(false);         
            vOnoff = false;
        }
    }

    public override void outLayer()
    {
        base.outLayer();
    }

    public override void pushGameData()
    {
        base.pushGameData();
    }

    public override void removeGameData()
    {
        base.removeGameData();
    }

    public override bool onBackPressed()
    {
        if (this.gameObject.activeSelf == true && null != this.gameObject.transform.parent)
        {
            // Back closes the popup only while it is active and has a parent; otherwise it returns
            // false and the press stays unhandled.
            onPressExit();
            return true;
        }
        return false;
    }

    #region Custum - Fuction : onUpdateFromLayer()
    public override void onUpdateFromLayer()
    {
        base.onUpdateFromLayer();

    }

    public override void onLateUpdateFromLayer()
    {
        base.onLateUpdateFromLayer();

    }
    #endregion

    public void onPressFaceBook()
    {
        ispressedFaceBook();

        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Close");
    }

    public void onPressDveloper()
    {
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Close");
        ispressedgoogleStore();
    }

	public void onRequestHasVibrate()
	{
		DeviceConfigConnect.VibrateInfoCommand.request(onRecivetHasVibrate);
	}

	public void onRecivetHasVibrate(DevicePluginStream.ResponesStream _origin, bool _value)
	{
		vHasVibrate = _value;

		// Only a device without vibration changes the save; a capable device keeps the user's
		// setting.
		if(false == vHasVibrate)
		{
			SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
			tSaveInfomation.vibator	= vHasVibrate;
			tSaveInfomation.onSave();
		}
	}

    public void onGoNextScene()
    {
    }

    public void onPressExit()
    {   
        // Removes this popup from the layer manager, then plays the close sound.
        SingletonObject<LayerMgr>.instance.remove(this);
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Close");
    }

    /// <summary>
    /// 버튼에 연결
    /// 세이브 버튼을 누른다.
    /// </summary>
    public void onPressSave()
    {
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Close");

        /// 서버에 연결되있지 않을경우 연결되어있지 않다는 메시지.
        if(false == @global.sFunction.isAvailableNetwork)
        {
            E_OkBox.create(string.Empty, @global.sFunction.onLabelLoadText(55));
        }
        else
        {
            /// 연결 되있을 경우 게임 센터에 로그인이 돼있는지 알려준다.

            /// 로그인이 되어있지 않을 경우 Y/N 리스폰.
            if(false == GameCenter.GameCenter.isLogin)
            {
                E_YesOrNoBox.create(@global.sFunction.toString(@global.sFunction.onLabelLoadText(59)), onGameCenterLoginSave);
            }
            else
            {
                SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
                tSaveInfomation.onRequestGameDataSave();
            }
        }
    }

    /// <summary>
    ///  Y/N리스폰.
    /// </summary>
    private void onGameCenterLoginSave(bool _value)
    {
        if(true == _value)
        {
            GameCenter.GameCenter.requestLogin(onReciveGameCenterLoginSave);
        }
    }

    private void onReciveGameCenterLoginSave(bool _value)
    {
        if(true == _value)
        {
            SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
            tSaveInfomation.onRequestGameDataSave();
        }
    }

    public void onPressLoad()
    {
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Close");
        /// 서버에 연결되있지 않을경우 연결되어있지 않다는 메시지.
        if(false == @global.sFunction.isAvailableNetwork)
        {
            E_OkBox.create(string.Empty, @global.sFunction.onLabelLoadText(55));
        }
        else
        {
            /// 연결 되있을 경우 게임 센터에 로그인이 돼있는지 알려준다.

            /// 로그인이 되어있지 않을 경우 Y/N 리스폰.
            if(false == GameCenter.GameCenter.isLogin)
            {
                E_YesOrNoBox.create(@global.sFunction.toString(@global.sFunction.onLabelLoadText(60)), onGameCenterLoginLoad);
            }
            else
            {
                SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
                tSaveInfomation.onRequestGameDataLoad();
            }
        }
    }

    /// <summary>
    ///  Y/N리스폰.
    /// </summary>
    private void onGameCenterLoginLoad(bool _value)
    {
        if(true == _value)
        {
            GameCenter.GameCenter.requestLogin(onReciveGameCenterLoginLoad);
        }
    }

    private void onReciveGameCenterLoginLoad(bool _value)
    {
        if(true == _value)
        {
            SaveInfomation tSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
            tSaveInfomation.onRequestGameDataLoad();
        }
    }

	public void onGoGallery()
	{
		SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "galleryui", "galleryui");
		// Closes the options popup as the gallery popup opens.
		SingletonObject<LayerMgr>.instance.remove(this);
	}

    //설정 창 사운드 버튼
    private void sOnActive()
    {
        sOn.gameObject.SetActive(true);
        sOff.gameObject.SetActive(false);
    }


    private void sOffActive()
    {
        sOn.gameObject.SetActive(false);
        sOff.gameObject.SetActive(true);
    }

    //설정 창 진동 버튼
    private void vOnActive()
    {
        vOn.gameObject.SetActive(true);
        vOff.gameObject.SetActive(false);
    }


    private void vOffActive()
    {
        vOn.gameObject.SetActive(false);
        vOff.gameObject.SetActive(true);
    }

    //설정 창 사운드 온 오프 ui
    public void onTouchSound()
    {
        SaveInfomation tGameData = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation); 
        
        // Flips the inverted flag and the saved value together: sOnoff true means sound was off,
        // so it turns on. The single sound setting then drives world and UI BGM and world and UI
        // effects before saving.
        if(true == sOnoff)
        {
            sOnActive();

            this.sOnoff = false;

            tGameData.sound = true;
        }
        else if(false == sOnoff)
        {
            sOffActive();

            this.sOnoff = true;

            tGameData.sound = false;
                    
        }

        SingletonObject<SoundMgr>.instance.enableWorldBGM(tGameData.sound);
        SingletonObject<SoundMgr>.instance.enableUIBGM(tGameData.sound);

        SingletonObject<SoundMgr>.instance.enableWorldEffect(tGameData.sound);
        SingletonObject<SoundMgr>.instance.enableUIEffect(tGameData.sound);
        tGameData.onSave();

    }

    //설정 창 진동 온 오프 ui
    public void onTouchVibration()
    {
        SaveInfomation tGameData = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

        // Uses the same inversion as sound, but only the saved flag changes and no device call is
        // made here.
        if(true == vOnoff)
        {
            vOnActive();

            this.vOnoff = false;

            tGameData.vibator = true;
        }
        else if(false == vOnoff)
        {
            vOffActive();

            this.vOnoff = true;

            tGameData.vibator = false;
        }
        tGameData.onSave();
    }

    public void ispressedFaceBook()
    {
        // Opens the URL stored in the facebook config entry; a missing entry does nothing, and
        // without network a notice is shown instead.
        if (@global.sFunction.isAvailableNetwork)
        {
            StaticDataInfomation tStaticData = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
            staticData.configues tFaceBook = tStaticData.configues.get("facebook");
            if (null != tFaceBook)
            {
                Application.OpenURL(tFaceBook.value);
            }
        }
        else
        {
            E_OkBox.create(string.Empty, @global.sFunction.onLabelLoadText(55));
        }
            
    }

    public void ispressedgoogleStore()
    {	
        // Follows the same pattern as ispressedFaceBook, using the googleStore config entry.
        if (@global.sFunction.isAvailableNetwork)
        {
            StaticDataInfomation tStaticData = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
            staticData.configues tGooleStore = tStaticData.configues.get("googleStore");
            if (null != tGooleStore)
            {
                Application.OpenURL(tGooleStore.value);
            }
        }
        else
        {
            E_OkBox.create(string.Empty, @global.sFunction.onLabelLoadText(55));
        }
    }

    public void ispresseditunesStore()
    {	
        // Follows the same pattern again, using the itunesStore config entry.
        if (@global.sFunction.isAvailableNetwork)
        {
            StaticDataInfomation tStaticData = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
            staticData.configues tItunsStore = tStaticData.configues.get("itunesStore");
            if (null != tItunsStore)
            {
                Application.OpenURL(tItunsStore.value);
            }
        }
        else
        {
            E_OkBox.create(string.Empty, @global.sFunction.onLabelLoadText(55));
        }
    }
}
