/*
 * Fills the shop's scroll list with shop items and binds them to reusable E_ShopInfoSlot
 * instances. onLoadEmptyItem creates a fixed pool of slot prefabs and collects from static data
 * every item whose use type idx is 1, setting the line count to match. enterItem and outItem bind
 * and unbind a pooled slot by list index. SetItem picks the purchase button label and forwards the
 * item to E_ShopUI, which onStart must have looked up first.
 */
using System.Collections.Generic;

using UnityEngine;

using global;
using sg;
using define;
using staticData;

public class E_ShopScroll : EntityScroll
{
    ////////////////////////////////////////////////////////////////////
    E_ShopUI vShopUI;
    private Integration.Item vItem;
    private SaveInfomation.Item vSaveItem;
    Vector<Integration.Item> vItems = new Vector<Integration.Item>();
    ////////////////////////////////////////////////////////////////////
    public E_ShopScroll()
    {
    }

    public override void init()
    {
        vType = EntityType.shopscroll;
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
        onStart();
        base.enterLayer();
    }
    public override void outLayer()
    {
        base.outLayer();
    }
    public override void OnDisable()
    {
        base.OnDisable();
    }

    public void pressedClose()
    {

    }

    /// <summary>
    /// _index points into vItems, which onLoadEmptyItem filled, so the index must be below
    /// p_MaxLine.
    /// </summary>
    protected override void enterItem(int _index, EntityScrollSlot _item)
    {
        Integration.Item item = vItems.get(_index);

        E_ShopInfoSlot slot = _item.GetComponent<E_ShopInfoSlot>();
        if(null != slot)
        {
            slot.onParser(item, this);
        }
    }

    protected override void outItem(int _index, EntityScrollSlot _item)
    {
        E_ShopInfoSlot slot = _item.GetComponent<E_ShopInfoSlot>();
        if(null != slot)
        {
            // Unbinding stops an off-screen slot from reacting to save updates.
            slot.onFinish();
        }
    }

    protected override void onLoadEmptyItem()
    {
        // Creates twenty pooled slots; the scroll reuses them for however many items the list
        // holds.
        for(int i = 0; i < 20; i++)
        {
            GameObject prefab = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "shopui", "shopinfoslot");
            EntityScrollSlot item = prefab.GetComponent<EntityScrollSlot>();
            pushItem(item);
        }

        StaticDataInfomation vGameData = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
        Dictionary<ulong, Integration.Item>.Enumerator enumerator = vGameData.itemIntegrations.enumerator;
        while (enumerator.MoveNext())
        {
            Integration.Item i = enumerator.Current.Value;
            // Keeps only items whose use type idx is 1; other item kinds never appear in this shop
            // list.
            if (i.vItemUseType.idx == 1)
            {
                vItems.push(i);
            }
        }

        // The scroll draws one line per collected item.
        p_MaxLine = vItems.count;
    }
    void SetShopUI()
    {
        Vector<Entity> list = SingletonObject<LayerMgr>.instance.getEntityList(EntityType.shopui);
        vShopUI = list.get(0) as E_ShopUI;
    }
    /// <summary>
    /// Runs before base.enterLayer, so vShopUI is cached before the base class processes the entry.
    /// </summary>
    void onStart()
    {
        SetShopUI();
    }

    public void SetItem(Integration.Item _item, SaveInfomation.Item _vSaveItem)
    {
        string ButtonText = string.Empty;

        vItem = _item;
        vSaveItem = _vSaveItem;
        // A null save entry means the item is not owned, so the button shows the purchase label;
        // otherwise it shows the owned label.
        if (vSaveItem == null)
        {
            ButtonText = "아이템구매";
        }
        else
        {
            ButtonText = "구매했다피버";
        }
        // Relies on vShopUI, which stays null until onStart has run.
        vShopUI.SetItem(vItem, vSaveItem, ButtonText);
    }

    void onFinish()
    {
    }
}
