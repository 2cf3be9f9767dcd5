/*
 * One item slot in the shop's scroll. onParser takes static item data, and onShow draws the item's
 * icon and a background that marks whether the save holds a nonzero count of it.
 * updateFromDataInfomation redraws when save data changes, but only while the slot has an item and
 * is active in the hierarchy. onSelect passes the item and its save entry to the shop UI, which
 * the slot finds as the first shopui entity in LayerMgr.
 */
using UnityEngine; 
using sg;

public class E_ItemInfoSlot : EntityScrollSlot ,IDataInfomation
{
    //-----------------------------------------------------------------------
    // SerializeField
    //----------------------------------------------------------------------- 
    private E_ShopUI vShopUI;

    [SerializeField]
    private UIButton vButton;

    [SerializeField]
    private UISprite vIcon;
    public UISprite BgItem;
    private Integration.Item vItem;
    /// <summary>
    /// Save entry from the last onShow; null when the save has none.
    /// </summary>
    private SaveInfomation.Item vSaveItem;

    public E_ItemInfoSlot() { }

    //-----------------------------------------------------------------------
    // enter:
    //-----------------------------------------------------------------------
    public override void init()
    {
        vType = define.EntityType.iteminfoslot;

        base.init();

        // Looks up the shop UI as soon as the base is set up, so an open shopui entity must exist
        // by then.
        SetShopUI();
    }

    //-----------------------------------------------------------------------
    // exit:
    //-----------------------------------------------------------------------
    public override void destroy()
    {
        base.destroy();
    }

    //-----------------------------------------------------------------------
    // life cycle:	<-> entity life cycle
    //-----------------------------------------------------------------------
    public override void enterLayer()
    {
        base.enterLayer();
        // Entering the layer looks up the shop UI again.
        onStart();
    }

    public override void outLayer()
    {
        base.outLayer();
        // Leaving the layer clears both item fields, so a later save update skips redrawing.
        onFinish();
    }

    //-----------------------------------------------------------------------
    // service:
    //-----------------------------------------------------------------------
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
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public E_ShopUI shopUI
    {
        get
        {
            // Looks the shop up only while the cached reference is null.
            if (null == vShopUI)
            {
                Vector<Entity> entity_list = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.shopui);
                vShopUI = entity_list.get(0) as E_ShopUI;
            }
            return vShopUI;
        }

    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    private void SetShopUI()
    {
        // Takes the first shopui entity and overwrites any cached reference.
        Vector<Entity> _vEntityList = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.shopui);

        vShopUI = _vEntityList.get(0) as E_ShopUI;
    }

    public void onPressedGoGame()
    {

    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void onStart()
    {
        SetShopUI();
        
    }
    public void onParser(Integration.Item _item)
    {
        vItem = _item;
        // The slot redraws as soon as it is given an item.
        onShow();
    }

    public void onFinish()
    {
        vItem = null;
        vSaveItem = null;
    }

    public void onShow()
    {
        SaveInfomation _SaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
        
        // The save entry is looked up by the static item's idx on every redraw.
        vSaveItem = _SaveInfomation.getItem(vItem.vItem.idx);
        if (vSaveItem == null)
        {
            BgItem.spriteName = "icon_select";
           
        }
        else
        {
            // icon_select_02 marks a held item with a nonzero count; no save entry or a count of 0
            // gets icon_select.
            if (vSaveItem.count != 0)
            {
				
                BgItem.spriteName = "icon_select_02";
            }
            else
            {
                BgItem.spriteName = "icon_select";
            }
        }

        // The icon comes from the item type's icon name.
        vIcon.spriteName = vItem.vItemType.icon;
    }

    //-----------------------------------------------------------------------
    // event:
    //-----------------------------------------------------------------------
    public override void onUpdateFromLayer()
    {
        base.onUpdateFromLayer();
    }

    public override void onLateUpdateFromLayer()
    {
        base.onLateUpdateFromLayer();
    }

    //-----------------------------------------------------------------------
    // IDataInfomation interface:
    //-----------------------------------------------------------------------

    public void readFromDataInfomation(GameData _GameData)
    {
        define.GameDataType _DataType = _GameData.p_DataType;

        switch (_DataType)
        {
            case define.GameDataType.SaveInfomation:
            {


            }
                break;
        }
    }

    public void updateFromDataInfomation(GameData _GameData)
    {
        define.GameDataType _DataType = _GameData.p_DataType;

        switch (_DataType)
        {
            case define.GameDataType.SaveInfomation:
            {
                // Returns before redrawing if no item has been parsed, or after onFinish has
                // cleared it.
                if (vItem == null)
                    return;
                
                // Inactive slots are not redrawn; they refresh on their next onParser.
                if (gameObject.activeInHierarchy)
                {
                    onShow();
                }
            }
                break;
        }
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void onSelect()
    {
       // vSaveItem is as of the last onShow, so the shop gets the entry from the most recent
       // redraw.
       shopUI.onParser(vItem,vSaveItem);
      
        SingletonObject<SoundMgr>.instance.playEffectFromUI("ButtonTouch");
    }
   
}
