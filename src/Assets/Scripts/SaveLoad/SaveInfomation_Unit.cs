/*
 * Manages owned units in SaveData in the same way as items, except that pushUnit and UnitLevelUp
 * call write(). Each level-up also adds one to countStrengthen.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class SaveInfomation : GameData
{
	public Unit	selectUnit
	{
		get
		{
			for(int i = 0; i < units.Count; ++i)
			{
				Unit vUnit = units[i];
                if (vUnit.unitIdx == vSaveData.user.selectUnitIdx)
					return vUnit;
			}
			return null;
		}
	}
	public List<Unit>	units
	{
		get{	return	vSaveData.units;	}
	}
    /// <summary>
    /// Removes any entry with the same unitIdx and appends the new unit at the end.
    /// </summary>
    public void pushUnit(Unit _unitSave)
	{
        if (null == _unitSave)
			return;
		for(int i = 0; i < vSaveData.units.Count; ++i)
		{
            Unit vUnit = vSaveData.units[i];
            if (vUnit.unitIdx == _unitSave.unitIdx)
			{
				vSaveData.units.RemoveAt(i);
				break;
			}
		}
        vSaveData.units.Add(_unitSave);
		write();
	}
	public Unit	getUnit( ulong	_unitIdx)
	{
        if (0 == _unitIdx)
			return null;
		for(int i = 0 ; i < vSaveData.units.Count; ++i)
		{
            Unit vUnit = vSaveData.units[i];
			if(vUnit.unitIdx == _unitIdx)
				return	vUnit;
		}
		return null;
	}
    /// <summary>
    /// Precondition: the unit must be owned, because a null result from getUnit is dereferenced.
    /// </summary>
    public void UnitLevelUp(ulong _unitIdx)
    {
        if (0 == _unitIdx)
            return;

        Unit vUnit = getUnit(_unitIdx);
        vUnit.level++;
        // Adds one per level-up to the field directly; the countStrengthen achievement compares
        // against this count.
        vSaveData.achievement.countStrengthen++;
        write();
    }
	/// <summary>
	/// Returns null for an index missing from static data. Otherwise the unit takes its index from
	/// the static row and starts at level 1, and it is only stored once passed to pushUnit.
	/// </summary>
	static public Unit	createUnit( ulong	_unitIdx )
	{
		StaticDataInfomation	vStaticDataInfomation	= SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
		staticData.unit			vStaticUnit		= vStaticDataInfomation.units.get(_unitIdx);
		if(null == vStaticUnit)
			return	null;

		Unit vUnit					= new Unit();
                vUnit.unitIdx		= vStaticUnit.idx;
                vUnit.level		= 1;
		return	vUnit;
	}
}
