/*
 * Shows one shop item as a slot in a recycled scroll list and lets the player pick it.
 * E_ShopScroll binds an item through onParser and clears it through onFinish as the slot scrolls
 * in and out of view. onShow compares the item with the saved player data to choose a locked,
 * owned or selected frame. When the slot is selected, it also pushes the item to the shared
 * E_ShopUI detail panel. Because the slot subscribes to SaveInfomation, it redraws whenever the
 * save data changes while it is visible and bound.
 */
using UnityEngine;
using global;
using sg;
using define;
using staticData;
using Integration;
public class E_ShopInfoSlot : EntityScrollSlot 
	,IDataInfomation
{
    ///////////////////////////////////////////////////////////////////////////////
    E_ShopUI vShopUI;
    [SerializeField]
    UIButton vButton;
    [SerializeField] UISprite vIcon;
    Integration.Item vItem;
    E_ShopScroll vShopScroll;
    public UILabel FeverLevel;
    public UISprite IconBg;
    SaveInfomation.Item vSaveItem;
    public GameObject gLevel;
    ///////////////////////////////////////////////////////////////////////////////
    public E_ShopInfoSlot()
    {
        
    }

    /// <summary>
    /// Sets the entity type before base.init so the layer manager can register the slot as a
    /// shopinfoslot.
    /// </summary>
    public override void init()
    {
        vType = EntityType.shopinfoslot;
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

        onFinish();
    }

    public override void pushGameData()
    {
        base.pushGameData();
        
        // Subscribes to save data; changes then arrive through updateFromDataInfomation.
        conectGameData(GameDataType.SaveInfomation);
    }

    public override void removeGameData()
    {
        base.removeGameData();

        disconectGameData(GameDataType.SaveInfomation);
    }

    ///////////////////////////////////////////////////////////////////////////////

    public E_ShopUI shopUI
    {
        get
        {
            // Lazily caches the first shopui entity the layer manager holds, so one E_ShopUI must
            // be open before this is read.
            if(null == vShopUI)
            {
                Vector<Entity> list = SingletonObject<LayerMgr>.instance.getEntityList(EntityType.shopui);
                vShopUI = list.get(0) as E_ShopUI;
            }

            return vShopUI;
        }
    }

    public void onPressedGoGame()
    {
    }

    ///////////////////////////////////////////////////////////////////////////////

    public void onStart()
    {
        
    }

    public void onParser(Integration.Item _item, E_ShopScroll _ShopScroll)
    {
        // Clears the level text first, because a recycled slot moving onto an unowned item would
        // otherwise keep the previous item's level.
        FeverLevel.text = string.Empty;
        vItem = _item;
        vShopScroll = _ShopScroll;
        onShow();
    }
    public void onFinish()
    {
        vItem = null;
        vSaveItem = null;
    }
    public void onShow()
    {
        SaveInfomation saveInfom = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);
        // getItem returns null when the player has not bought this item, which drives the locked
        // case below.
        vSaveItem = saveInfom.getItem(vItem.vItem.idx);

        if (vSaveItem == null)
        {
            IconBg.spriteName = "icon_lock_02";
            gLevel.gameObject.SetActive(false);
        }
        else
        {
            FeverLevel.text = vSaveItem.level.ToString();
            // Reloads the item's data at the saved level, so later reads from vItem match the
            // owned level.
            vItem.load(vItem.vItem, vSaveItem.level);

            // With nothing selected yet, every owned slot gets the plain frame.
            if (saveInfom.selectItem == null)
            {
                IconBg.spriteName = "icon_select";
                gLevel.gameObject.SetActive(true);
            }
            else if (saveInfom.selectItem.itemIdx == vSaveItem.itemIdx)
            {
                IconBg.spriteName = "icon_select_02";
                gLevel.gameObject.SetActive(true);
                // The selected slot pushes itself to the detail panel, so that panel follows the
                // selection whenever the slot redraws.
                shopUI.onParser(vItem, vSaveItem);
            }
            else
            {
                IconBg.spriteName = "icon_select";
                gLevel.gameObject.SetActive(true);
            }
        }
            vIcon.spriteName = vItem.vItemType.icon;
    }
    public override void onUpdateFromLayer()
    {
        base.onUpdateFromLayer();
    }

    public override void onLateUpdateFromLayer()
    {
        base.onLateUpdateFromLayer();
    }

    public void onSelect()
    {
        SaveInfomation saveInfom = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);

        // Only a bought item can become the saved selection; an unbought one keeps vSaveItem as
        // onShow left it, normally null.
        if (saveInfom.isbuyItem(vItem.vItem.idx) == true)
        { 
            saveInfom.selectItemIdx = vItem.vItem.idx;
            vSaveItem = saveInfom.getItem(vItem.vItem.idx);
        }

        // Shows the details whether or not the item is owned, so an unowned item can still be
        // inspected and bought.
        shopUI.onParser(vItem, vSaveItem);
        SingletonObject<SoundMgr>.instance.playEffectFromUI("ButtonTouch");
    }

    public void readFromDataInfomation(GameData _GameData)
    {
        switch (_GameData.p_DataType)
        {
            case GameDataType.SaveInfomation:
                {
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
                    // Skips slots that onFinish has unbound or that are hidden, so only slots on
                    // screen redraw after a save change.
                    if (vItem != null && gameObject.activeInHierarchy == true)
                    {
                        onShow();
                    }
                    
                }
                break;
        }

    }
}
