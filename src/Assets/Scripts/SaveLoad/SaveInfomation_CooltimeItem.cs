/*
 * Tracks cooldowns keyed by a configuration row's key, with start and end times in UTC.
 * pushCooltimeItem starts or restarts a cooldown and moves it to the end of the list.
 * removeCooltimeItem drops every entry with the key, and getCooltimeItem returns the first match
 * or null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class SaveInfomation : GameData
{
	public List<CooltimeItem>	cooltimeItems
	{
		get{	return	vSaveData.cooltimeItems;	}
	}

	public CooltimeItem pushCooltimeItem(staticData.configues _cooltimeItem)
	{
		if(null == _cooltimeItem)
			return	null;
		CooltimeItem vCooltimeItem = null;

		// An existing entry is reused and removed from its place so it can be added again at the
		// end; only the first match is taken.
		for (int i = 0; i < cooltimeItems.Count; ++i)
		{
			CooltimeItem vTemp = cooltimeItems[i];
			if (vTemp.cooltimeItem == _cooltimeItem.key)
			{
				vCooltimeItem = vTemp;
				cooltimeItems.RemoveAt(i);
				break;
			}
		}

		if (null == vCooltimeItem)
			vCooltimeItem = new CooltimeItem();
		vCooltimeItem.cooltimeItem = _cooltimeItem.key;

		// The start is the current time, unless lastConnect lies in the future, in which case that
		// later time is used.
		if (this.lastConnect < DateTime.UtcNow)
		{
			vCooltimeItem.cooltimeStart = DateTime.UtcNow;
		}
		else
		{
			vCooltimeItem.cooltimeStart = this.lastConnect;
		}

		// The value is read as seconds; for example, "90" sets the end 1 minute 30 seconds after
		// the start. float.Parse throws on a non-numeric value.
		vCooltimeItem.cooltimeEnd = vCooltimeItem.cooltimeStart + TimeSpan.FromSeconds(float.Parse(_cooltimeItem.value));
		cooltimeItems.Add(vCooltimeItem);
		write();
		return	vCooltimeItem;
	}
	public void removeCooltimeItem(staticData.configues _cooltimeItem)
	{
		if(null == _cooltimeItem)
			return;

        // Copies all entries out and empties the list, then adds back only those whose key
        // differs. The loop runs until frontPop yields null.
        vTempCooltimeItem.allRemove();
        vTempCooltimeItem.push(cooltimeItems);
        cooltimeItems.Clear();

        CooltimeItem vItem = vTempCooltimeItem.frontPop();
        while (null != vItem)
        {
            if (vItem.cooltimeItem != _cooltimeItem.key)
                cooltimeItems.Add(vItem);
            vItem = vTempCooltimeItem.frontPop();
        }
		write();
	}
	public CooltimeItem getCooltimeItem(string _cooltimeItemKey)
	{
		CooltimeItem vCooltimeItem = null;
		for(int i = 0; i < cooltimeItems.Count; ++i)
		{
			CooltimeItem vTemp = cooltimeItems[i];
			if(vTemp.cooltimeItem == _cooltimeItemKey)
			{
				vCooltimeItem = vTemp;
				break;
			}
		}
		return	vCooltimeItem;
	}
}
