/*
 * Builds one fever entry by joining static game tables: an item row, its fever row, the matching
 * fever level row and the fever's resource row, with the save record kept alongside. Either load
 * method fills the fields, and the properties read straight from them, so a load must succeed
 * before they are used. Both loads fetch StaticDataInfomation from GameDataMgr on every call.
 */
namespace Extends
{
	using UnityEngine;
	using utillity;
	using define;
	using staticData;

	public class ItemFever
	{
		public item					vItem;
		public fever				vFever;
		public feverResource		vResource;
		public feverLevel			vFeverLevel;
		public SaveInfomation.Item	vSaveItem;

		public ItemFever()			{}

		public ulong feverIdx
		{
			get
			{
				return vFever.idx;
			}
		}

		public bool isDefaultFever
		{
			get
			{
				return vFever.idx == 1;
			}
		}

		public float feverMax
		{
			get
			{
				return vFeverLevel.feverMax;
			}
		}

		public float feverFarPerSec
		{
			get
			{
				return vFeverLevel.feverFarPerSec;
			}
		}

		public float feverPerSec
		{
			get
			{
				return vFeverLevel.feverPerSec;
			}
		}
		
		public string category
		{
			get
			{
				return vResource.category;
			}
		}
		
		public string code
		{
			get
			{
				return vResource.code;
			}
		}

		public string skin
		{
			get
			{
				return vResource.skin;
			}
		}
		
		public bool load(SaveInfomation.Item _item)
		{
			StaticDataInfomation	lInfo			= SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
			// A missing save or an item index of 0 falls back to item 0 and fever 1 at level 1,
			// which is the same fever isDefaultFever tests for.
			if(_item == null || _item.itemIdx == 0)
			{
				vItem						= lInfo.items.get(0);
				vFever						= lInfo.fevers.get(1);
				for(int i=0; i<lInfo.feverLevels.count; ++i)
				{
					feverLevel lTemp = lInfo.feverLevels.get(i);
					if(vFever.idx == lTemp.feveridx &&
					   lTemp.level == 1)
					{
						vFeverLevel			= lTemp;
						break;
					}
				}
			}
			else
			{
				vItem						= lInfo.items.get(_item.itemIdx);
				// The item's value1 holds the fever index. For example, value1 = 4 loads fever 4,
				// then the level row with feveridx 4 and the saved level.
				vFever						= lInfo.fevers.get((ulong)vItem.value1);
				// The loop takes the first matching row; if no row matches, vFeverLevel keeps
				// whatever it held before.
				for(int i=0; i<lInfo.feverLevels.count; ++i)
				{
					feverLevel lTemp = lInfo.feverLevels.get(i);
					if(vFever.idx == lTemp.feveridx &&
					   lTemp.level == _item.level)
					{
						vFeverLevel			= lTemp;
						break;
					}
				}
			}
			vResource						= lInfo.feverResources.get(vFever.resourceIdx);
			vSaveItem						= _item;
			return true;
		}

		public bool load(ulong _feverIdx)
		{
			if(_feverIdx == 0)
			{
				return false;
			}
			StaticDataInfomation	lInfo			= SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
			vFever									= lInfo.fevers.get(_feverIdx);
			for(int i=0; i<lInfo.feverLevels.count; ++i)
			{
				feverLevel lTemp = lInfo.feverLevels.get(i);
				if(vFever.idx == lTemp.feveridx &&
				   lTemp.level == 1)
				{
					vFeverLevel				= lTemp;
					break;
				}
			}
			vResource								= lInfo.feverResources.get(vFever.resourceIdx);
			return true;
		}
	}
}
