/*
 * Wraps one static-data unit record behind read-only properties and, in load, looks up its
 * resource and collider entries in the shared StaticDataInfomation from GameDataMgr. load must
 * succeed before any property is read, because until then vUnit and vResource are null. Most
 * getters read the unit record; only category and code read the resource entry.
 */
using UnityEngine;

using staticData;


namespace Integration
{
	public class Unit
	{		
		public unitResource vResource;
		public unitCollider vCollider;
		
		public unit vUnit;

		public Unit()
		{
		}

		public ulong idx
		{
			get{return vUnit.idx;}
		}
		public string name
		{
			get{return vUnit.name;}
		}
		public ulong resourceIdx
		{
			get{return vUnit.resourceIdx;}
		}
		public ulong gold
		{
			get{return vUnit.gold;}
		}
		public ulong cash
		{
			get{return vUnit.cash;}
		}
		public ulong colliderIdx
		{
			get{return vUnit.colliderIdx;}
		}
		/// <summary>
		/// Reads vResource rather than vUnit, so it depends on the resource lookup done in load.
		/// </summary>
		public string category
		{
			get{return vResource.category;}
		}
		public string code
		{
			get{return vResource.code;}
		}
		public float hpIncrese
		{
			get{return vUnit.hpIncrese;}
		}
		public float moveSpeed
		{
			get{return vUnit.moveSpeed;}
		}
		public float block15PerSpeed
		{
			get{return vUnit.block15PerSpeed;}
		}
		public float hpDecreasePerSec
		{
			get{return vUnit.hpDecreasePerSec;}
		}
		public float block15PerHpDecrease
		{
			get{return vUnit.block15PerHpDecrease;}
		}
		public float skillValue
		{
			get{return vUnit.skillValue;}
		}
		public float power
		{
			get{return vUnit.power;}
		}
		public float blockPercentGold
		{
			get{return vUnit.blockPercentGold;}
		}
		public float blockPerGold
		{
			get{return vUnit.blockPerGold;}
		}
		public float blockPercentFever
		{
			get{return vUnit.blockPercentFever;}
		}

		public bool load(unit _unit)
		{
			// A null argument returns false without touching the fields, so a unit loaded earlier
			// stays as it was.
			if(null == _unit)
			{
				return false;
			}
			
			StaticDataInfomation _staticInfo = GameDataMgr.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
			// Assigned before the lookups because they take their indices from this record.
			vUnit = _unit;
			vResource = _staticInfo.unitResources.get(vUnit.resourceIdx);
			vCollider = _staticInfo.unitColliders.get(vUnit.colliderIdx);
			
			return true;
		}
	}
}
