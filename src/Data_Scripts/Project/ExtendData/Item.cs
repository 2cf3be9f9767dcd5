/*
 * Resolves an item into its item type and use type from the static game data. It can start from an
 * item entry already in hand plus a percent, or from an item index.
 */
namespace Extends
{
	using UnityEngine;
	using utillity;
	using define;
	using staticData;
	
	public class Item
	{
		public itemUseType			vItemUseType;
		public itemType				vItemType;
		public item					vItem;
		public float				vPercent;

		public Item()				{}

		/// <summary>
		/// Null returns false. Only this overload sets the percent, so loading by index leaves
		/// vPercent at whatever it held before.
		/// </summary>
		public bool load(float _percent, item _item)
		{
			if(_item == null)
			{
				return false;
			}
			StaticDataInfomation	lInfo		= SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
			vItem								= _item;
			vItemType							= lInfo.itemTypes.get(vItem.itemType);
			vItemUseType						= lInfo.itemUseTypes.get(vItemType.itemUseType);
			vPercent							= _percent;
			return true;
		}

		public bool load(ulong _itemIdx)
		{
			if(_itemIdx == 0)
			{
				return false;
			}
			StaticDataInfomation	lInfo		= SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
			vItem								= lInfo.items.get(_itemIdx);
			vItemType							= lInfo.itemTypes.get(vItem.itemType);
			vItemUseType						= lInfo.itemUseTypes.get(vItemType.itemUseType);
			return true;
		}
	}
}
