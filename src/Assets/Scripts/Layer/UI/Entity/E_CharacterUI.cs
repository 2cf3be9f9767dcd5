/*
 * Character panel that shows a unit's name and star ratings along with a buy or select button
 * priced in gold. Unit state lives in vUnit, the static data, and vSaveUnit, the player's save
 * entry, which the code treats as locked when it is null. The onParser overloads fill both fields,
 * from the save's selected unit or from a pair the caller gives. onShowUnit then re-reads the save
 * entry, greys out the gold button when the price is rejected, and switches between the gold price
 * and the cash label. onPressedButton either confirms a purchase through a yes/no box that answers
 * selectBuy, or selects an owned unit; save changes redraw the panel through the SaveInfomation
 * subscription.
 */
using UnityEngine; 

public class E_CharacterUI : Entity,IDataInfomation
{

    //-----------------------------------------------------------------------
    // SerializeField
    //-----------------------------------------------------------------------

    public GameObject onShop;
    public GameObject onUpgrade;
    public GameObject onCashButton;
    public GameObject onGoldButton;
    public UISprite vGoldButton;
    public UISprite vGoldSprite;
    public BoxCollider2D vGoldBoxCollider2D;
    public UILabel onCashLabel;
    public UILabel onGoldLabel;
    public UILabel vCharacterText;
    public UILabel vButtonText;

	public UILabel vAirGage;
	public UILabel vAirGet;
    public UILabel vAirConsume;
    public UILabel vDrillPower;
    public UILabel vMoveSpeed;
    public UILabel vGoldProbability;
    public UILabel vFeverProbability;

    public CheckStar vAirGageCheckStar;
    public CheckStar vAirGetCheckStar;
    public CheckStar vAirConsumeCheckStar;
    public CheckStar vDrillPowerCheckStar;
    public CheckStar vMoveSpeedCheckStar;
    public CheckStar vGoldProbabilityCheckStar;
    public CheckStar vFeverProbabilityCheckStar;

    [SerializeField]
    private E_DescriptionUI vDescriptionUI;

    //-----------------------------------------------------------------------
    // local
    //-----------------------------------------------------------------------

    private ulong gold;
    private ulong cash;

    private ulong selectUnitIdx;

    /// <summary>
    /// Set by SetMainUI to the first mainui entity in LayerMgr.
    /// </summary>
    private E_MainUI vMainUI;
    Integration.Unit vUnit;
    /// <summary>
    /// Null means the code treats vUnit as locked, not yet owned; onShowUnit refreshes it from the
    /// save by unit idx.
    /// </summary>
    SaveInfomation.Unit vSaveUnit;

    Integration.Item vItem;
    SaveInfomation.Item vSaveItem;

    private string vcharType = string.Empty;
    private string vButtonType = string.Empty;
    private string vButtonDesc = string.Empty;
        
    private bool isItemshop = true;

    private string vItemType = string.Empty;
    private string vItemDesc = string.Empty;

    //-----------------------------------------------------------------------
    // constructor
    //-----------------------------------------------------------------------
    public E_CharacterUI() { }

    public override void init()
    {
        // vType is set before base.init, then the stars are filled.
        vType = define.EntityType.characterui;

        base.init();

        // Stars are set during init, before any unit is parsed; with vUnit still null, the save's
        // selected unit decides them.
        onParserCheckNumberofStar();
    }

    public override void destroy()
    {
        base.destroy();
    }

    public override void enterLayer()
    {
        base.enterLayer();
    }

    public override void outLayer()
    {
        base.outLayer();
    }
    
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public override void pushGameData()
    {
        base.pushGameData();

        // Subscribing to SaveInfomation routes save reads and updates to the two data callbacks
        // below.
        conectGameData(define.GameDataType.SaveInfomation);
    }

    public override void removeGameData()
    {
        base.removeGameData();

        disconectGameData(define.GameDataType.SaveInfomation);
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public override bool onBackPressed()
    {
        // Back closes the panel only while it is active and parented; true means the press was
        // consumed.
        if (true == gameObject.activeSelf && null != gameObject.transform.parent)
        {
            onPressExit();
            return true;
        }

        return false;
    }

    public override void onUpdateFromLayer()
    {
        base.onUpdateFromLayer();
    }

    public override void onLateUpdateFromLayer()
    {
        base.onLateUpdateFromLayer();
    }

    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void onGoNextScene()
    {
    }
    
    public void onPressExit()
    {
        SingletonObject<LayerMgr>.instance.remove(this);
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Close");
    }

    public void onGoBuy()
    {
		// Loads the upgrade popup prefab; this panel is not removed.
		SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject> (string.Empty, "upgradepopui", "upgradepopui", false);
    }
    public void onGoBuyItem()
    {
        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "shoppopui", "shoppopui", false);
    }

    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void onPressedButton()
    {
        SaveInfomation _SaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
        // Reads the shown unit's price, so SetChar or an onParser overload must already have set
        // vUnit.
        ulong _value = vUnit.gold;


        SingletonObject<SoundMgr>.instance.playEffectFromUI("ButtonTouch");
        // For a locked unit, a price that isHave rejects brings up an OK box with texts 1 and 2;
        // otherwise a yes/no box with text 21 calls selectBuy with the answer.
        if (vSaveUnit == null)
        {
            // 잠겨 있을떄

            if (!_SaveInfomation.isHave(_value))
            {
                E_OkBox.create(global::sFunction.onLabelLoadText(1), global::sFunction.onLabelLoadText(2), null);
            }
            else
            {
                E_YesOrNoBox.create(global::sFunction.onLabelLoadText(21), selectBuy);
            }
        }
        else
        {
            // For an owned unit, selectUnitIdx is set only when isbuyUnit reports true; otherwise
            // the press just plays the sound.
            bool _isbuyUnit = _SaveInfomation.isbuyUnit(vUnit.vUnit.idx);
            if (_isbuyUnit)
            {
                _SaveInfomation.selectUnitIdx = vUnit.vUnit.idx;
            }
        }
    }

    public void selectBuy(bool _value)
    {
        // Only a yes answer acts. The unit is selected and a new save entry is pushed before the
        // gold step.
        if (_value == true)
        { 
            SaveInfomation _SaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
            ulong _gold = vUnit.gold;

            onGoldLabel.text = vUnit.gold.ToString();
            _SaveInfomation.selectUnitIdx = vUnit.vUnit.idx;
            
            SaveInfomation.Unit _Unit = SaveInfomation.createUnit(vUnit.vUnit.idx);
            _SaveInfomation.pushUnit(_Unit); 
            if (vSaveUnit == null)
            {
                // 잠겨 있을떄
                onGoldLabel.text = _gold.ToString();
                // Deducts the price and adds it to useGold and countPaymentCharacter; for example,
                // 500 gold paying 300 leaves 200 and adds 300 to useGold.
                if (_SaveInfomation.gold >= _gold)
                {
                    _SaveInfomation.gold -= _gold;
                    _SaveInfomation.useGold += _gold;
                    _SaveInfomation.countPaymentCharacter++;
                }
                else
                {
                    global::sFunction.onLabelLoadText(2);
                }

            }
            // onSave persists the selection, the pushed unit and any gold change together.
            _SaveInfomation.onSave();
            SingletonObject<SoundMgr>.instance.playEffectFromUI("MainScene_CharUpgrade");
        }

    }

    /// <summary>
    /// Initial read: caches gold and cash, then redraws from the save's selected unit.
    /// </summary>
    public void readFromDataInfomation(GameData _GameData)
    {
        define.GameDataType _DataType = _GameData.p_DataType;

        switch (_DataType)
        {
            case define.GameDataType.SaveInfomation:
            {
                SaveInfomation _SaveInfomation = _GameData as SaveInfomation;
                gold = _SaveInfomation.gold;
                cash = _SaveInfomation.cash;
                 onParser();
                 onShowUnit();
            }
                break;
        }
    }

    /// <summary>
    /// On save changes the panel is parsed again from the selected unit and the main UI reference
    /// is refreshed.
    /// </summary>
    public void updateFromDataInfomation(GameData _GameData)
    {
        
        define.GameDataType _DataType = _GameData.p_DataType;

        switch (_DataType)
        {
            case define.GameDataType.SaveInfomation:
            {
                 onParser();
                 onShowUnit();
                SetMainUI();
            }
                break;
        }
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void onCashButtonck()
    {
        // Shows the cash button and a label with text 45, and hides the gold price.
        onGoldLabel.gameObject.SetActive(false);
        onCashLabel.gameObject.SetActive(true);
        onCashButton.gameObject.SetActive(true);
        onGoldButton.gameObject.SetActive(false);
        onCashLabel.text = global::sFunction.onLabelLoadText(45);
    }
    
    /// <summary>
    /// Shows the gold price of vUnit and hides the cash side; vUnit must be set.
    /// </summary>
    public void onGoldButtonck()
    {
        onGoldLabel.gameObject.SetActive(true);
        onCashLabel.gameObject.SetActive(false);
        onGoldButton.gameObject.SetActive(true);
        onCashButton.gameObject.SetActive(false);
        onGoldLabel.text = vUnit.gold.ToString();
    }

    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void SetChar(Integration.Unit _unit, SaveInfomation.Unit _vSaveUnit, string _Unittext)
    {
        // Stores the unit pair and updates the name label; the button state waits for onShowUnit.
        vUnit = _unit;
        vSaveUnit = _vSaveUnit;
        
        SetCharacterText();

    }

    public void SetItem(Integration.Item _item, SaveInfomation.Item _vSaveItem, string _Itemtext)
    {
        // Stores the item pair only; nothing is redrawn.
        vItem = _item;
        vSaveItem = _vSaveItem;
    }

    public void SetCharacterText()
    {
        // The unit's name fills the label and is also kept in vcharType.
        vCharacterText.text = vUnit.name;
        vcharType = vUnit.name;
    }
    
    public void SetButtonText(string _string)
    {
        vButtonText.text = _string;
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    private void SetMainUI()
    {
        // Takes the first mainui entity; the list must hold at least one.
        sg.Vector<Entity> _vEntityList = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.mainui);

        vMainUI = _vEntityList.get(0) as E_MainUI;
    }

    public void onParser()
    {
        // The item fields are cleared before the unit is loaded.
        vItem = null;
        vSaveItem = null;
        StaticDataInfomation _StaticDataInfomation = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
        SaveInfomation _SaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
        // The shown unit is the save's selected one, found in static data by its unitIdx.
        vSaveUnit = _SaveInfomation.selectUnit;
        vUnit = _StaticDataInfomation.unitIntegrations.get(vSaveUnit.unitIdx);

        // Stat captions come from text ids 23, 24, 26, 39, 25, 40 and 41.
        vAirGage.text = global::sFunction.onLabelLoadText(23);
        vAirGet.text = global::sFunction.onLabelLoadText(24);
       
        vAirConsume.text = global::sFunction.onLabelLoadText(26);
        vDrillPower.text = global::sFunction.onLabelLoadText(39);
        vMoveSpeed.text = global::sFunction.onLabelLoadText(25);
        vGoldProbability.text = global::sFunction.onLabelLoadText(40);
        vFeverProbability.text = global::sFunction.onLabelLoadText(41);

        
        onShowUnit();
        SetMainUI();

    }
    /// <summary>
    /// Unlike the no-argument overload, this one takes the unit from the caller and also refreshes
    /// the description model and the star ratings, but it does not look up the main UI.
    /// </summary>
    public void onParser(Integration.Unit _unit, SaveInfomation.Unit _saveUnit)
    {
        vItem = null;
        vSaveItem = null;
        vUnit = _unit;
        vSaveUnit = _saveUnit;
        vAirGage.text = global::sFunction.onLabelLoadText(23);
        vAirGet.text = global::sFunction.onLabelLoadText(24);
       
        vAirConsume.text = global::sFunction.onLabelLoadText(26);
        vDrillPower.text = global::sFunction.onLabelLoadText(39);
        vMoveSpeed.text = global::sFunction.onLabelLoadText(25);
        vGoldProbability.text = global::sFunction.onLabelLoadText(40);
        vFeverProbability.text = global::sFunction.onLabelLoadText(41);

        onParserDescriptionUI();
        
        onParserCheckNumberofStar();
        onShowUnit();
    }
   
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------

    public void onShowUnit()
    {
        // Nothing is drawn until a unit is set.
        if (vUnit == null)
            return;

        SaveInfomation  _SaveInfomation =  SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

        // vSaveUnit is re-read from the save by the unit's idx, replacing any entry a caller
        // supplied.
        vSaveUnit = _SaveInfomation.getUnit(vUnit.vUnit.idx);
        ulong _value = vUnit.gold;
        // Gold controls start white and clickable, then are greyed and their collider disabled
        // when isHave rejects the price.
        vGoldButton.color = Color.white;
        vGoldSprite.color = Color.white;
        onGoldLabel.color = Color.white;
        vGoldBoxCollider2D.enabled = true;
        if (!_SaveInfomation.isHave(_value))
        {
            vGoldButton.color = Color.gray;
            vGoldSprite.color = Color.gray;
            onGoldLabel.color = Color.gray;
            vGoldBoxCollider2D.enabled = false;
            // When the price is rejected, a unit that isbuyUnit accepts shows the cash side;
            // otherwise the gold price shows.
            bool _isbuyUnit =  _SaveInfomation.isbuyUnit(vUnit.vUnit.idx);
            if (_isbuyUnit)
            {
                onCashButtonck();
            }
            else
            {
                onGoldButtonck();
            }
        }
        else
        {
            onGoldButtonck();
         }
        // Ownership then decides which button is active: an owned unit always shows the cash
        // button with text 45, a locked one the gold button.
        if (vSaveUnit == null)
        {
            onCashButton.SetActive(false);
            onGoldButton.SetActive(true);
        }
        else
        {
            onCashButton.SetActive(true);
            onGoldButton.SetActive(false);
            onCashLabel.gameObject.SetActive(true);
            onCashLabel.text = global::sFunction.onLabelLoadText(45);
           
        }
        SetCharacterText();
    }

    private void onParserDescriptionUI()
    {
        // Forwards the current pair so the description view loads this unit's skeleton.
        vDescriptionUI.onParser(vUnit, vSaveUnit);
    }

    private void onParserCheckNumberofStar()
    {
        // Without a unit, the stars follow the save's selectUnitIdx, looked up in the static
        // units.
        if (vUnit == null)
        {
            StaticDataInfomation _StaticDataInfomation  = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>();
            SaveInfomation _SaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>();

            staticData.unit _selectUnit = _StaticDataInfomation.units.get(_SaveInfomation.selectUnitIdx);

            CheckNumberofStart(_selectUnit);
        }
        else
        {
            CheckNumberofStart(vUnit.vUnit);
        }
    }

    /// <summary>
    /// Star counts for the seven CheckStar fields are fixed per unit idx 1 to 6; for example, idx 2
    /// sets vAirGageCheckStar to 2, vMoveSpeedCheckStar to 3 and the rest to 1. Any other idx
    /// leaves the stars as they were.
    /// </summary>
    private void CheckNumberofStart(staticData.unit _unit)
    {

        switch (_unit.idx)
        {
            case 1:
            {
                vAirGageCheckStar.onParser(1);
                vAirGetCheckStar.onParser(1);
                vAirConsumeCheckStar.onParser(1);
                vDrillPowerCheckStar.onParser(1);
                vMoveSpeedCheckStar.onParser(1);
                vGoldProbabilityCheckStar.onParser(1);
                vFeverProbabilityCheckStar.onParser(1);
                break;
            }
            case 2:
            {
                vAirGageCheckStar.onParser(2);
                vAirGetCheckStar.onParser(1);
                vAirConsumeCheckStar.onParser(1);
                vDrillPowerCheckStar.onParser(1);
                vMoveSpeedCheckStar.onParser(3);
                vGoldProbabilityCheckStar.onParser(1);
                vFeverProbabilityCheckStar.onParser(1);
                break;
            }
            case 3:
            {
                vAirGageCheckStar.onParser(2);
                vAirGetCheckStar.onParser(2);
                vAirConsumeCheckStar.onParser(2);
                vDrillPowerCheckStar.onParser(3);
                vMoveSpeedCheckStar.onParser(1);
                vGoldProbabilityCheckStar.onParser(1);
                vFeverProbabilityCheckStar.onParser(1);
                break;
            }
            case 4:
            {
                vAirGageCheckStar.onParser(3);
                vAirGetCheckStar.onParser(3);
                vAirConsumeCheckStar.onParser(3);
                vDrillPowerCheckStar.onParser(2);
                vMoveSpeedCheckStar.onParser(2);
                vGoldProbabilityCheckStar.onParser(1);
                vFeverProbabilityCheckStar.onParser(1);
                break;
            }
            case 5:
            {
                vAirGageCheckStar.onParser(3);
                vAirGetCheckStar.onParser(2);
                vAirConsumeCheckStar.onParser(2);
                vDrillPowerCheckStar.onParser(2);
                vMoveSpeedCheckStar.onParser(3);
                vGoldProbabilityCheckStar.onParser(3);
                vFeverProbabilityCheckStar.onParser(2);
                break;
            }
            case 6:
            {
                vAirGageCheckStar.onParser(3);
                vAirGetCheckStar.onParser(3);
                vAirConsumeCheckStar.onParser(3);
                vDrillPowerCheckStar.onParser(3);
                vMoveSpeedCheckStar.onParser(3);
                vGoldProbabilityCheckStar.onParser(2);
                vFeverProbabilityCheckStar.onParser(3);
                break;
            }
        }
    }
}
