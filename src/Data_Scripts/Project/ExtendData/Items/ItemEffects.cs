/*
 * Tracks the item effects active on a unit and applies item pickups to it. onPush for an item
 * handles indices 8 to 12: index 9 adds cash, index 10 raises hp, and indices 11 and 12 start or
 * restart a pooled timed ItemEffect keyed by the item index, followed by a pickup icon or cash
 * popup. onUpdate ticks the stored effects and drops the ones that have expired. The get* methods
 * scale a value while an effect is stored under a given key, and onFinish disposes all of them.
 */
namespace Extends
{
	using UnityEngine;
	using sg;
	using utillity;
	using define;
	using staticData;

	public class ItemEffects
	{
		private E_Unit					vUnit;
		private Map<ulong, ItemEffect>	vItemEffects			= new Map<ulong, ItemEffect>();

		/// <summary>
		/// Scratch list for effects that expired this frame, so the map is not changed while it is
		/// being enumerated.
		/// </summary>
		private Vector<ItemEffect>		vRemoveItemEffects		= new Vector<ItemEffect>();
		public ItemEffects()
		{
		}

		public void onStart()
		{
		}

		public void onParser(E_Unit _unit)
		{
			vUnit = _unit;
		}

		/// <summary>
		/// Disposes each stored effect, then empties the map.
		/// </summary>
		public void onFinish()
		{
			var lEnumerator = vItemEffects.enumerator;
			while(lEnumerator.MoveNext())
			{
				lEnumerator.Current.Value.Dispose();
			}
			vItemEffects.allRemove();
		}

		public void onPush(E_Unit _unit, item _item)
		{
			StaticDataInfomation	lInfo		= SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
			ulong					lIdx		= _item.idx;
			if(lIdx >= 8 &&
				lIdx <= 12)
			{
				switch(lIdx - 8)
				{
					case 0:{
					}break;
					case 1:{
						// The popup shows the amount onPushCash reports and is skipped when that
						// amount is 0.
						ulong lPushCash = _unit.onPushCash((ulong)_item.value1);
						if(lPushCash != 0)
						{
							E_GetEffect.createCash(_unit, lPushCash);
						}
					}break;
					case 2:{
						float lPushHp = _unit.onPushHpUp((ulong)_item.value1);
						if(lPushHp != 0)
						{
							E_GetEffect.createIcon(_unit, lInfo.itemTypes.get(_item.itemType).icon);
						}
					}break;
					case 3:{
						// Any effect already stored for this index is removed and disposed first,
						// so picking the item up again restarts its timer instead of stacking a
						// second one.
						ItemEffect lItemEffect = vItemEffects.get(_item.idx);
						if(lItemEffect != null)
						{
							vItemEffects.remove(lItemEffect.idx);
							lItemEffect.Dispose();
						}
						lItemEffect = SingletonObject<ClassObjectPool>.instance.pop<ItemEffect>();
						lItemEffect.onParser(_item);
						vItemEffects.push(_item.idx, lItemEffect);
						E_GetEffect.createIcon(_unit, lInfo.itemTypes.get(_item.itemType).icon);
					}break;
					case 4:{
						ItemEffect lItemEffect = vItemEffects.get(_item.idx);
						if(lItemEffect != null)
						{
							vItemEffects.remove(lItemEffect.idx);
							lItemEffect.Dispose();
						}
						lItemEffect = SingletonObject<ClassObjectPool>.instance.pop<ItemEffect>();
						lItemEffect.onParser(_item);
						vItemEffects.push(_item.idx, lItemEffect);
						E_GetEffect.createIcon(_unit, lInfo.itemTypes.get(_item.itemType).icon);
					}break;
				}
			}
		}

		public void onPush(E_Unit _unit, materialType _materialType)
		{
			// The count is getMaterial's multiplier times the stage's getMaterialDouble, cast to
			// ulong.
			ulong lPushCount		= (ulong)(getMaterial(_materialType) * E_StageMgr.gStageMgr.getMaterialDouble);
			_unit.onPushMaterial(_materialType, lPushCount);
			E_GetEffect.createMaterial(_unit, _materialType, lPushCount);
		}

		public void onUpdate(float _delta)
		{
			var lEnumerator	= vItemEffects.enumerator;
			while(lEnumerator.MoveNext())
			{
				if(lEnumerator.Current.Value.onUpdate(_delta))
				{
					vRemoveItemEffects.push(lEnumerator.Current.Value);
				}
			}
			// Removal waits until enumeration has finished. Each expired effect is disposed and
			// dropped by its item index, then the scratch list is cleared for the next frame.
			for(int i=0; i<vRemoveItemEffects.count; ++i)
			{
				var lItemEffect = vRemoveItemEffects.get(i);
				lItemEffect.Dispose();
				vItemEffects.remove(lItemEffect.idx);
			}
			vRemoveItemEffects.allRemove();
		}
		
		public ulong getGold(ulong _value)
		{
			// Multiplies by the key-4 effect's value1, which is cast to ulong first, so 100 with a
			// value1 of 2.5 gives 200.
			ItemEffect	lItemEffect			= vItemEffects.get(4);
			if(lItemEffect != null)
			{
				_value *= (ulong)lItemEffect.value1;
			}
			return _value;
		}

		public ulong getCash(ulong _value)
		{
			ItemEffect	lItemEffect			= vItemEffects.get(5);
			if(lItemEffect != null)
			{
				_value *= (ulong)lItemEffect.value1;
			}
			return _value;
		}

		/// <summary>
		/// Reads the same key-5 effect as getCash but multiplies in float before truncating, so
		/// 10.5 × 2 gives 21.
		/// </summary>
		public ulong getHp(float _value)
		{
			ItemEffect	lItemEffect			= vItemEffects.get(5);
			if(lItemEffect != null)
			{
				_value *= lItemEffect.value1;
			}
			return (ulong)_value;
		}

		public float getHpUp(float _value)
		{
			return _value;
		}

		public float getHpDown(float _value)
		{
			// While an effect is stored under key 12, any hp decrease becomes 0.
			ItemEffect	lItemEffect			= vItemEffects.get(12);
			if(lItemEffect != null)
			{
				_value *= 0.0f;
			}
			return _value;
		}

		public float getFeverUp(float _value)
		{
			ItemEffect	lItemEffect			= vItemEffects.get(11);
			if(lItemEffect != null)
			{
				_value *= lItemEffect.value1;
			}
			return _value;
		}
		
		public float getFeverDown(float _value)
		{
			return _value;
		}

		public ulong getMaterial(materialType _materialType)
		{
			// Starts at 1, so without a key-7 effect the multiplier stays 1. With value1 3 it
			// becomes 3.
			ulong	lValue	= 1;
			ItemEffect	lItemEffect			= vItemEffects.get(7);
			if(lItemEffect != null)
			{
				lValue *= (ulong)lItemEffect.value1;
			}
			return lValue;
		}
	}
}
