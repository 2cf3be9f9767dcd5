/*
 * Exposes the player's currencies and current selections stored in SaveData; every setter stores
 * the value and then calls write().
 */
using UnityEngine;

public partial class SaveInfomation : GameData
{
	public ulong	gold
	{
		get{	return	vSaveData.user.gold;	}
		// Each new balance is also passed to haveGold, which keeps only the largest value, so
		// spending gold does not lower that record.
		set	{	vSaveData.user.gold	= value;	haveGold = value;	write();	}
	}
    public ulong cash
    {
        get { return vSaveData.user.cash; }
        set { vSaveData.user.cash = value; write(); }
    }
    public ulong stone1
    {
        get { return vSaveData.user.stone1; }
        set { vSaveData.user.stone1 = value; write(); }
    }
    public ulong stone2
    {
        get { return vSaveData.user.stone2; }
        set { vSaveData.user.stone2 = value; write(); }
    }
    public ulong stone3
    {
        get { return vSaveData.user.stone3; }
        set { vSaveData.user.stone3 = value; write(); }
    }
    public ulong stone4
    {
        get { return vSaveData.user.stone4; }
        set { vSaveData.user.stone4 = value; write(); }
    }
    public ulong selectUnitIdx
    {
        get { return vSaveData.user.selectUnitIdx; }
        set { vSaveData.user.selectUnitIdx = value; write(); }
    }
    public ulong selectItemIdx
    {
        get { return vSaveData.user.selectItemIdx; }
        set { vSaveData.user.selectItemIdx = value; write();  }
    }
    public bool isHave(ulong _gold)
    {
        // Returns true when gold covers the amount; for example, 100 gold against a cost of 100
        // gives true.
        return this.gold >= _gold;
    }
}
