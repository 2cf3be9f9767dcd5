/*
 * Manages owned items in SaveData: lookup by index, the selected item, replacement by index, level
 * increases, and building a new Item from static data. getItem and FeverLevelUp treat index 0 as
 * no item.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class SaveInfomation : GameData
{
    public List<Item> items
    {
        get { return vSaveData.items; }
    }

    /// <summary>
    /// Linear scan that returns null when no owned item has selectItemIdx.
    /// </summary>
    public Item selectItem
    {
        get
        {
            for (int i = 0; i < items.Count; ++i)
            {
                Item vItem = items[i];
                if (vItem.itemIdx == vSaveData.user.selectItemIdx)
                    return vItem;
            }
            return null;
        }
    }

    /// <summary>
    /// Removes any entry with the same itemIdx and appends the new object at the end. Unlike
    /// pushUnit, it does not call write().
    /// </summary>
    public void pushItem(Item _itemSave)
    {
        if (null == _itemSave)
            return;
        for (int i = 0; i < vSaveData.items.Count; ++i)
        {
            Item vItem = vSaveData.items[i];
            if (vItem.itemIdx == _itemSave.itemIdx)
            {
                vSaveData.items.RemoveAt(i);
                break;
            }
        }
        vSaveData.items.Add(_itemSave);
    }
    public Item getItem(ulong _itemIdx)
    {
        if (0 == _itemIdx)
            return null;
        for (int i = 0; i < vSaveData.items.Count; ++i)
        {
            Item vItem = vSaveData.items[i];
            if (vItem.itemIdx == _itemIdx)
                return vItem;
        }
        return null;
    }

    /// <summary>
    /// Precondition: the item must be owned, because a null result from getItem is dereferenced
    /// directly.
    /// </summary>
    public void FeverLevelUp(ulong _itemIdx)
    {
        if (0 == _itemIdx)
            return;

        Item vItem = getItem(_itemIdx);
        vItem.level++;
        write();  
    }

    /// <summary>
    /// Returns null for an unknown static item, and count starts at 1 in both branches. An item
    /// whose type has itemUseType 1 also becomes the selected item, through the selectItemIdx
    /// setter, as a side effect of creation. The new item is not added to the list here.
    /// </summary>
    static public Item createItem(ulong _itemIdx)
    {
        StaticDataInfomation vStaticDataInfomation = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
        staticData.item vStaticItem = vStaticDataInfomation.items.get(_itemIdx);
        staticData.itemType vStaticItemTpye = null == vStaticItem ? null : vStaticDataInfomation.itemTypes.get(vStaticItem.itemType);
        if (null == vStaticItem)
            return null;

        Item vItem = new Item();
        vItem.itemIdx = _itemIdx;
        if (vStaticItemTpye.itemUseType == 1)
        {
            vItem.count = 1;
            SaveInfomation vSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
            vItem.level = 1;
            vSaveInfomation.selectItemIdx = _itemIdx;
        }
        else
        {
            vItem.count = 1;
        }
        
        return vItem;
    }
}
