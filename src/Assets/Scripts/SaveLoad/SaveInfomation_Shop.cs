/*
 * Answers whether a unit or item index is already owned by scanning the saved lists for an exact
 * match.
 */
using UnityEngine;

public partial class SaveInfomation : GameData
{
    public bool isbuyUnit(ulong _unitindex)
    {
        for (int i = 0; i < this.units.Count; i++)
        {
            if (_unitindex == this.units[i].unitIdx)
                return true;
        }
        return false;
    }

    public bool isbuyItem(ulong _itemindex)
    {
        for (int i = 0; i < this.items.Count; i++)
        {
            if (_itemindex == this.items[i].itemIdx)
                return true;
        }
        return false;
    }
}
