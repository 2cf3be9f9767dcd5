/*
 * Resolves an equippable item into its item, item type and use type entries from the static game
 * data. It can also keep the saved record the item was loaded from.
 */
namespace Extends
{
	using UnityEngine;
	using utillity;
	using define;
	using staticData;
	
	public class ItemEquip
	{
		public itemUseType			vItemUseType;
		public itemType				vItemType;
		public item					vItem;
		public SaveInfomation.Item	vSaveItem;
		
		public ItemEquip()			{}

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
			// Cleared so an instance reloaded from a bare index carries no saved record from an
			// earlier load.
			vSaveItem							= null;
			return true;
		}
		
		/// <summary>
		/// Returns false for null or for a saved record whose itemIdx is 0. Otherwise it resolves
		/// the item the same way as the index overload and keeps the record.
		/// </summary>
		public bool load(SaveInfomation.Item _item)
		{
			if(_item == null)
			{
				return false;
			}
			if(_item.itemIdx == 0)
			{
				return false;
			}
			StaticDataInfomation	lInfo		= SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
			vItem								= lInfo.items.get(_item.itemIdx);
			vItemType							= lInfo.itemTypes.get(vItem.itemType);
			vItemUseType						= lInfo.itemUseTypes.get(vItemType.itemUseType);
			vSaveItem							= _item;
			return true;
		}
	}
}
