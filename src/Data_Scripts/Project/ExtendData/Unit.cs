/*
 * Combines a saved unit record with its integrated static unit data and a list of upgrades to give
 * the unit's effective stats. load picks the integration entry by the saved unitIdx and builds one
 * UpGrade per upgrade type. The stat getters then add or subtract the value of the upgrade at a
 * fixed list position from the base value. load must succeed before any getter is used.
 */
namespace Extends
{
	using UnityEngine;
	using sg;
	using utillity;
	using define;
	using staticData;
	
	public class Unit 
	{
		private unitResource			vResource;
		private unitCollider			vCollider;
		private unit					vUnit;
		private Integration.Unit		vUnitIntegration;
		private SaveInfomation.Unit		vUnitSave;
		/// <summary>
		/// load fills this in the enumeration order of the static upgrade types, skipping key 0.
		/// The getters read positions 0 to 7 from it.
		/// </summary>
		private Vector<UpGrade>			vUpGrades			= new Vector<UpGrade>();
		public Unit()					{}
		
		//Gets
		#region Gets
		public ulong unitIdx
		{
			get
			{
				return vUnit.idx;
			}
		}

		public ulong resourceIdx
		{
			get
			{
				return vResource.idx;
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

		public float hpMax
		{
			get
			{
				// Base maximum hp plus the upgrade at position 0, so 100 + 20 gives 120.
				return vUnitIntegration.vUnit.hpMax + vUpGrades.get(0).upGradeValue;
			}
		}

		public float hpIncrese
		{
			get
			{
				return vUnitIntegration.vUnit.hpIncrese + vUpGrades.get(1).upGradeValue;
			}
		}

		public float moveSpeed
		{
			get
			{
				return vUnitIntegration.moveSpeed;
			}
		}

		public float block15PerSpeed
		{
			get
			{
				// The upgrade is subtracted rather than added, so a larger upgrade value lowers
				// this stat: 1.0 - 0.2 gives 0.8.
				return vUnitIntegration.block15PerSpeed - vUpGrades.get(6).upGradeValue;
			}
		}

		public float hpDecreasePerSec
		{
			get
			{
				return vUnitIntegration.hpDecreasePerSec;
			}
		}

		public float block15PerHpDecrease
		{
			get
			{
				return vUnitIntegration.block15PerHpDecrease - vUpGrades.get(7).upGradeValue;
			}
		}

		public float skillValue
		{
			get
			{
				return vUnitIntegration.skillValue;
			}
		}

		public float power
		{
			get
			{
				return vUnitIntegration.power + vUpGrades.get(2).upGradeValue;
			}
		}

		public float blockPercentGold
		{
			get
			{
				return vUnitIntegration.blockPercentGold + vUpGrades.get(4).upGradeValue;
			}
		}

		public float blockPerGold
		{
			get
			{
				return vUnitIntegration.blockPerGold;
			}
		}

		public float blockPercentFever
		{
			get
			{
				return vUnitIntegration.blockPercentFever + vUpGrades.get(3).upGradeValue;
			}
		}

		public float feverFarPerSec
		{
			get
			{
				// Comes only from the upgrade at position 5, with no base value added.
				return vUpGrades.get(5).upGradeValue;
			}
		}
		#endregion
		
		//Sets
		#region Sets
		#endregion
		
		//I/O (Parser)
		#region I/O (Parser)
		public bool load(SaveInfomation.Unit _unit)
		{
			if(_unit == null)
			{
				return false;
			}
			vUnitSave													= _unit;
			StaticDataInfomation	lInfo								= SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
			vUnitIntegration											= lInfo.unitIntegrations.get(vUnitSave.unitIdx);
			vUnit														= vUnitIntegration.vUnit;
			vResource													= vUnitIntegration.vResource;
			vCollider													= vUnitIntegration.vCollider;
			// Cleared first so reloading a unit does not append a second set of upgrades.
			vUpGrades.allRemove();
			lInfo														= SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
			var lEnumerator = lInfo.upgradeTypes.enumerator;
			while(lEnumerator.MoveNext())
			{
				// Key 0 gets no upgrade entry, so list positions begin with the next key
				// enumerated.
				if(lEnumerator.Current.Key == 0)
				{
					continue;
				}
				var lUpGrade												= vUpGrades.push(new UpGrade());
				lUpGrade.load(lEnumerator.Current.Key);
			}
			return true;
		}
		#endregion
	}
}
