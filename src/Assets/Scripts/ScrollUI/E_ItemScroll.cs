/*
 * Lists the static items whose use type index is 2 in a scrolling shop list and binds each visible
 * slot to one item by index. It also forwards a chosen item, with its saved state, to the first
 * shop UI entity in the layer manager. enterLayer has to run before SetItem, because only onStart
 * sets the shop UI reference that SetItem writes to.
 */
using UnityEngine;

public class E_ItemScroll : EntityScroll
{
    private E_ShopUI            vShopUI         = null;
    private Integration.Item    vItem           = null;
    private SaveInfomation.Item vSaveItem       = null;
    /// <summary>
    /// Holds the filtered items in the order the static data enumerator yields them; the slot index
    /// that enterItem receives indexes this list.
    /// </summary>
    private sg.Vector<Integration.Item> vItems  = new sg.Vector<Integration.Item>();

    public E_ItemScroll() : base() {}

	public override void init()
	{
        vType = define.EntityType.itemscroll;
		base.init();
	}

    public override void pushGameData()
    {
        
        base.pushGameData();
    }

    public override void removeGameData()
    {

        base.removeGameData();
    }

    public override void enterLayer()
	{
        // Resolves vShopUI on entering the layer; SetItem relies on it already being set.
        onStart();
		base.enterLayer();
	}

	public override void outLayer()
	{
		base.outLayer();
	}

    public void pressedClose()
    {

    }

	protected override void enterItem(int _index, EntityScrollSlot _item)
	{
        Integration.Item tItem = vItems.get(_index);
        E_ItemInfoSlot tItemInfoSlot = _item.GetComponent<E_ItemInfoSlot>();
        if (null != tItemInfoSlot)
        {
            tItemInfoSlot.onParser(tItem);
        }
	}

    protected override void outItem(int _index, EntityScrollSlot _item)
    {
        E_ItemInfoSlot tItemInfoSlot = _item.GetComponent<E_ItemInfoSlot>();
        if(null != tItemInfoSlot)
        {
            tItemInfoSlot.onFinish();
        }
    }
	
	protected override void onLoadEmptyItem()
	{
	    // Creates 20 slot instances from the shopui iteminfoslot prefab and hands each one to the
	    // base scroll through pushItem.
	    for(int i = 0; i < 20; ++i)
	    {
            GameObject tObj = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "shopui", "iteminfoslot");
            EntityScrollSlot tItem = tObj.GetComponent<EntityScrollSlot>();
            
            pushItem(tItem);
	    }

        StaticDataInfomation tStaticData = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
        System.Collections.Generic.Dictionary<ulong, Integration.Item>.Enumerator Iter = tStaticData.itemIntegrations.enumerator;
        while(Iter.MoveNext())
        {
            if(Iter.Current.Value.vItemUseType.idx == 2)
            {
                vItems.push(Iter.Current.Value);
            }
        }

        // The line count equals the number of filtered items: 7 items with use type 2 give 7
        // lines, and none gives 0.
        p_MaxLine = vItems.count;
	}

    private void SetShopUI()
    {
        sg.Vector<Entity> tUIs = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.shopui);
        // Takes the first shopui entity; the cast yields null if that entity is not an E_ShopUI.
        vShopUI = tUIs.get(0) as E_ShopUI;
    }

    private void onStart()
    {
        SetShopUI();
    }

    public void SetItem(Integration.Item _item, SaveInfomation.Item _vSaveItem)
    {
        string tBtnText = string.Empty;
        vItem = _item;
        vSaveItem = _vSaveItem;

        // A saved count of 0 picks the first button label; any other count picks the second.
        if (vSaveItem.count == 0)
        {
            tBtnText = "아이템구매";
        }
        else
        {
            tBtnText = "구매했다아이템";
        }
        vShopUI.SetItem(vItem, vSaveItem, tBtnText);

    }

    private void onFinish()
    {
    }
}
