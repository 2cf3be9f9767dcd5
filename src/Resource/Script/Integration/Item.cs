/*
 * Wraps a static item row together with its item type and use type, both looked up in
 * StaticDataInfomation tables. The level overload also finds the fever level row that matches the
 * item's value1 and the given level. When that row is found, it supplies the stone costs in place
 * of the item's own. isNextLevel and nextlevel scan the same table for the level that follows.
 */
using UnityEngine;



namespace Integration
{
	public class Item
	{
		public staticData.feverLevel vFeverLevel;
		public staticData.feverLevel vNextFeverLevel;
		public staticData.itemUseType vItemUseType;
		public staticData.itemType vItemType;
		public staticData.item vItem;

		public Item()
		{
		}
		public bool load(staticData.item _item)
		{
			if(null == _item)
			{
				return false;
			}

			// vItemType is looked up by the item's itemType, and vItemUseType is then looked up by
			// that type's itemUseType.
			StaticDataInfomation _staticInfo = GameDataMgr.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
			vItem = _item;
			vItemType = _staticInfo.itemTypes.get(vItem.itemType);
			vItemUseType = _staticInfo.itemUseTypes.get(vItemType.itemUseType);
			
			return true;
		}
		public bool load(staticData.item _item, ulong _level)
		{
			if(null == _item)
			{
				return false;
			}
			
			StaticDataInfomation _staticInfo = GameDataMgr.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
			vItem = _item;
			vItemType = _staticInfo.itemTypes.get(vItem.itemType);
			vItemUseType = _staticInfo.itemUseTypes.get(vItemType.itemUseType);

			// Items whose use type idx is not 1 fail here, after vItem, vItemType and vItemUseType
			// have already been replaced.
			if(1 != vItemUseType.idx)
			{
				return false;
			}

			// A match needs feveridx equal to value1 cast to ulong and the exact level. For
			// example, value1 4.0 with level 2 picks the row with feveridx 4 at level 2. If no row
			// matches, vFeverLevel stays null, yet load still returns true.
			vFeverLevel = null;
			for(int i = 0; i < _staticInfo.feverLevels.count; i ++)
			{
				staticData.feverLevel _feverLevel = _staticInfo.feverLevels.get(i);
				if(_feverLevel.feveridx != (ulong)vItem.value1)
				{
					continue;
				}
				if(_feverLevel.level != _level)
				{
					continue;
				}

				vFeverLevel = _feverLevel;
				break;
			}
			
			return true;
		}

		public string name
		{
			get{return vItemType.name;}
		}
		public ulong ItemUseType
		{
			get{return vItemType.itemUseType;}
		}
		public float value
		{
			get{return vItem.value1;}
		}
		public string desc
		{
			get{return vItem.desc;}
		}
		public ulong gold
		{
			get{return vItem.gold;}
		}
		public ulong cash
		{
			get{return vItem.cash;}
		}
		public ulong stone1
		{
			// Uses the loaded fever level's cost when there is one, so a leveled item reports the
			// cost for its level. Otherwise it uses the item row's cost.
			get{
				if(null != vFeverLevel)
				{
					return vFeverLevel.stone1;
				}
				return vItem.stone1;
			}
		}
		public ulong stone2
		{
			get{
				if(null != vFeverLevel)
				{
					return vFeverLevel.stone2;
				}
				return vItem.stone2;
			}
		}
		public ulong stone3
		{
			get{
				if(null != vFeverLevel)
				{
					return vFeverLevel.stone3;
				}
				return vItem.stone3;
			}
		}
		public ulong stone4
		{
			get{
				if(null != vFeverLevel)
				{
					return vFeverLevel.stone4;
				}
				return vItem.stone4;
			}
		}
		public bool isNextLevel
		{
			// True only when a fever level is loaded and the table has a row with the same
			// feveridx at level+1; a loaded level 2 needs a level 3 row.
			get{ 
				if(1 != vItemUseType.idx)
				{
					return false;
				}
				if(null == vFeverLevel)
				{
					return false;
				}
				StaticDataInfomation _staticInfo = GameDataMgr.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
				for(int i = 0; i < _staticInfo.feverLevels.count; i ++)
				{
					staticData.feverLevel _feverLevel = _staticInfo.feverLevels.get(i);
					if(_feverLevel.feveridx != (ulong)vItem.value1)
					{
						continue;
					}
					if(_feverLevel.level != vFeverLevel.level + 1)
					{
						continue;
					}
					
					return true;
				}
				return false;
			}
		}
		public staticData.feverLevel nextlevel
		{
			// Uses the same search as isNextLevel and returns the matching level+1 row when it is
			// found. It returns null when the use type idx isn't 1 or no level was loaded.
			get{ 
				if(1 != vItemUseType.idx)
				{
					return null;
				}
				if(null == vFeverLevel)
				{
					return null;
				}
				staticData.feverLevel _feverLevel = null;
				StaticDataInfomation _staticInfo = GameDataMgr.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
				for(int i = 0; i < _staticInfo.feverLevels.count; i ++)
				{
					_feverLevel = _staticInfo.feverLevels.get(i);
					if(_feverLevel.feveridx != (ulong)vItem.value1)
					{
						continue;
					}
					if(_feverLevel.level != vFeverLevel.level + 1)
					{
						continue;
					}
					return _feverLevel;
				}
				return _feverLevel;
			}
		}
	}
}
