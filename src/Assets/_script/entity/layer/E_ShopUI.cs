/*
 * Runs the shop's detail panel: it shows the chosen item's name, icon, description and a price or
 * status label, and it carries out purchases and upgrades. Slots call onParser, and the scroll
 * calls SetItem, to choose the item. onShowItem then re-reads the save entry to decide what the
 * button shows. onPressedButton opens a confirmation box whose answer reaches selectBuy or
 * selectUpgerde. Both of those check and deduct gold, change the save data and save it. Because
 * this panel subscribes to SaveInfomation, that save comes back through updateFromDataInfomation
 * and redraws the panel.
 */
using UnityEngine;
using Integration;
using global;
using sg;
using define;
using staticData;

public class E_ShopUI : Entity 
	, IDataInfomation
{

    //////////////////////////////////////////////////////////////////////
    ulong gold = 0;
    ulong cash = 0;
    ulong selectUnitIdx = 0;

    public UISprite vFevericon = null;
    public UILabel vFeverText = null;
    public UILabel ItemDesc = null;
    public UILabel BuyItemlabel = null;

    private Integration.Item vItem = null;
    private SaveInfomation.Item vSaveItem = null;

    E_MainUI vMainUI = null;

    private string vItemType = string.Empty;
    private string vItemDesc = string.Empty;

    //////////////////////////////////////////////////////////////////////

    public E_ShopUI()
    {
    }

    public override void init()
    {
        vType = EntityType.shopui;
        base.init();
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

    public override void pushGameData()
    {
        base.pushGameData();
        conectGameData(GameDataType.SaveInfomation);
    }

    public override void removeGameData()
    {
        base.removeGameData();
        disconectGameData(GameDataType.SaveInfomation);
    }
    /// <summary>
    /// Takes the back key only while the panel is active and parented, closing it and returning
    /// true so the press counts as handled.
    /// </summary>
    public override bool onBackPressed()
    {
        if (true == gameObject.activeSelf)
        {
            if (null != gameObject.transform.parent)
            {
                onPressExit();
                return true;
            }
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

    public void onGoNextScene()
    {
    }

    /// <summary>
    /// Opens the shop pop-up by loading its prefab.
    /// </summary>
    public void onGoBuy()
    {
        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "shoppopui", "shoppopui");
    }


    public void onPressExit()
    {
        SingletonObject<LayerMgr>.instance.remove(this);
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Close");
    }

    public void onPressedButton()
    {
        SaveInfomation save = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);
        // Re-reads ownership at press time instead of trusting the cached vSaveItem, which may
        // predate a purchase.
        vSaveItem = save.getItem(vItem.vItem.idx);

        //구매 업그레이드 판단

        ulong buyGold = vItem.gold;
        ulong buyCash = vItem.cash;
        SingletonObject<SoundMgr>.instance.playEffectFromUI("ButtonTouch");
        // Decision tree: an unowned item asks to buy. An owned item of use type 1 with no next
        // level shows a notice. Any other owned item with a non-zero count asks to upgrade. An
        // owned item with a count of 0 that is not of use type 1 asks to buy again.
        if (vSaveItem == null)
        {
           E_YesOrNoBox.create("아이템을 구매하시겠습니까?", selectBuy); 
        }
        else
        {
            if (vSaveItem.count == 0)
            {
                if (vItem.ItemUseType == 1)
                {
                    if (vItem.isNextLevel == false)
                    {
                        // Label texts 1 and 8 form the title and body of the notice shown when no
                        // further level exists.
                        E_OkBox.create(sFunction.onLabelLoadText(1), sFunction.onLabelLoadText(8));
                    }
                    else
                    {
                        E_YesOrNoBox.create("아이템을 업그레이드 하시겠습니까?", selectUpgerde);
                    }
                }
                else
                {
                    E_YesOrNoBox.create("아이템을 구매하시겠습니까?", selectBuy);
                }
            }
            else if (vItem.ItemUseType == 1 && vItem.isNextLevel == false)
            {
                E_OkBox.create(sFunction.onLabelLoadText(1), sFunction.onLabelLoadText(8));
            }
            else
            {
                E_YesOrNoBox.create("아이템을 업그레이드 하시겠습니까?", selectUpgerde);
            }
        }

    }
    /// <summary>
    /// Runs as the yes/no callback; false leaves everything unchanged.
    /// </summary>
    public void selectUpgerde(bool _value)
    {
        if (_value)
        {
            SaveInfomation save = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);
            vSaveItem = save.getItem(vItem.vItem.idx);

            ulong buyGold = vItem.gold;
            // Example: with 500 gold and a price of 300, gold drops to 200 and useGold rises by
            // 300. With 200 gold, the 'not enough gold' notice appears and nothing is saved.
            if (save.gold >= buyGold)
            {
                save.gold -= buyGold;
                save.useGold += vItem.gold;
            }
            else
            {
                E_OkBox.create(string.Empty, sFunction.onLabelLoadText(2));
                return;
            }
            // The level-up happens only after the gold is paid, and onSave then stores both
            // changes together.
            save.FeverLevelUp(vSaveItem.itemIdx);

            save.onSave();
            SingletonObject<SoundMgr>.instance.playEffectFromUI("MainScene_BuyItem");
        }
    }
    public void selectBuy(bool _value)
    {
        if (_value)
        {
            SaveInfomation save = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);
            // The new entry is built before the gold check but only added through pushItem once
            // payment succeeds.
            SaveInfomation.Item item = SaveInfomation.createItem(vItem.vItem.idx);
            ulong buyGold = vItem.gold;
            if (save.gold >= buyGold)
            {
                save.gold -= buyGold;
                save.useGold += vItem.gold;
            }
            else
            {
                E_OkBox.create(string.Empty, sFunction.onLabelLoadText(2));
                return;
            }
            // Adding the entry makes getItem return it from now on, so onPressedButton will offer
            // upgrades next time.
            save.pushItem(item);

            save.onSave();
            SingletonObject<SoundMgr>.instance.playEffectFromUI("MainScene_BuyItem");
        }
    }

    void SetMainUI()
    {
        Vector<Entity> list = SingletonObject<LayerMgr>.instance.getEntityList(EntityType.mainui);
        vMainUI = list.get(0) as E_MainUI;
    }

    public void readFromDataInfomation(GameData _GameData)
    {
        switch (_GameData.p_DataType)
        {
            case GameDataType.SaveInfomation:
                {
                    // Copies the current currency on first read, then draws the panel as it
                    // stands.
                    SaveInfomation saveinfom = _GameData as SaveInfomation;
                    gold = saveinfom.gold;
                    cash = saveinfom.cash;
                    onShowItem();
                    SetMainUI();
                }
                break;
        }
    }

    public void updateFromDataInfomation(GameData _GameData)
    {
        switch (_GameData.p_DataType)
        {
            case GameDataType.SaveInfomation:
                {
                    onShowItem();
                    SetMainUI();
                }
                break;
        }
    }
    /// <summary>
    /// Takes a ready-made button text from E_ShopScroll instead of computing one as onShowItem
    /// does.
    /// </summary>
    public void SetItem(Integration.Item _item, SaveInfomation.Item _vSaveItem, string _Itemtext)
    {
        vItem = _item;
        vSaveItem = _vSaveItem;
        BuyItemlabel.text = _Itemtext;
        SetItemText();
        SetItemIcon();

    }
    public void SetItemText()
    {
        vFeverText.text = vItem.name;
        vItemType = vItem.name;
        
    }
    public void SetItemIcon()
    {
        vFevericon.spriteName = vItem.vItemType.icon;
        vItemDesc  = vItem.vItem.desc;

        ItemDesc.text = vItemDesc;
    }
    
    public void onParser(Integration.Item _item, SaveInfomation.Item _saveItem)
    {
        vItem = _item;
        vSaveItem = _saveItem;
        onShowItem();
    }

    public void onShowItem()
    {
        // Nothing has been chosen yet, so there is nothing to draw.
        if (null == vItem)
        {
            return;
        }

        SaveInfomation save = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);
        // Refreshes the cached save entry so the button label matches the latest purchase state.
        vSaveItem = save.getItem(vItem.vItem.idx);

        if (vSaveItem == null)
        {
            BuyItemlabel.text = vItem.gold.ToString();
        }
        else
        {
            if (vSaveItem.count == 0)
            {
                if (vItem.ItemUseType == 1)
                {
                    feverLevel vFeverLevel = vItem.nextlevel;
                    // With no next level data, the method returns before the name and icon are
                    // refreshed.
                    if (null == vFeverLevel)
                    {
                        return;
                    }
                    BuyItemlabel.text = vItem.gold.ToString();
                }
                else
                {
                    BuyItemlabel.text = vItem.gold.ToString();
                }
            }
            else
            {
                feverLevel vFeverLevel = vItem.nextlevel;
                // An owned item with no next level also leaves the label, name and icon as they
                // were.
                if (null == vFeverLevel)
                {
                    return;
                }
				else
					BuyItemlabel.text = vItem.gold.ToString();
                
				// Overrides the price with label text 11 once the item cannot level further.
				if (vItem.isNextLevel == false)
					BuyItemlabel.text = sFunction.onLabelLoadText(11);
                
            }
        }
        SetItemText();
        SetItemIcon();
    }
    
    public void onGoGame()
    {
        sFunction.setScene(define.SceneType.game);
    }
    

}
