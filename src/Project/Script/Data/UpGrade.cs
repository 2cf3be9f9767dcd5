/*
 * Picks the upgrade row for one upgrade type at the player's saved grade, or at grade 1 when
 * nothing is saved, and exposes that row's static fields through read-only properties. load must
 * run first; only isGradeMax handles a missing save.
 */
namespace Extends
{
	using UnityEngine;
	using utillity;
	using define;
	using staticData;

	public class UpGrade
	{
		private upgrade				vUpgrade;
		private upgradeType			vUpgradeType;
		private SaveInfomation.Upgrade		vUpgradeSave;

		public UpGrade()
		{
		}

		#region Gets
		public ulong idx
		{
			get
			{
				return vUpgrade.idx;
			}
		}

		public string name
		{
			get
			{
				return vUpgrade.name;
			}
		}

		public string desc
		{
			get
			{
				return vUpgrade.desc;
			}
		}

		public bool isGradeMax
		{
			get
			{
				if(vUpgradeSave == null)
				{
					return false;
				}
				// A grade of 9 or above counts as maxed; a type with no save record is never
				// maxed.
				return vUpgradeSave.grade >= 9;
			}
		}

		public float upGradeValue
		{
			get
			{
				return vUpgrade.upgradeValue;
			}
		}

		public ulong upgradeType
		{
			get
			{
				return vUpgrade.upgradeType;
			}
		}

		public ulong buyGold
		{
			get
			{
				return vUpgrade.buyGold;
			}
		}

		#endregion

		public ulong type
		{
			get
			{
				return vUpgrade.upgradeType;
			}
		}

		public bool load(ulong _index)
		{
			if(_index == 0)
			{
				return false;
			}
			StaticDataInfomation	lInfo		= SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
			SaveInfomation			lGaveData	= SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);
			// _index is an upgrade type index, not an upgrade row index.
			vUpgradeSave						= lGaveData.getUpgradeFromType(_index);
			vUpgradeType						= lInfo.upgradeTypes.get(_index);
			var lEnumerator = lInfo.upgrades.enumerator;
			while(lEnumerator.MoveNext())
			{
				// Row key 0 is skipped. For example, a saved grade of 3 selects the first row
				// whose upgradeType equals this type's idx and whose grade is 3; if no row
				// matches, vUpgrade is left unchanged, yet load still returns true.
				if(lEnumerator.Current.Key == 0)
				{
					continue;
				}
				if(vUpgradeSave == null)
				{
					if(vUpgradeType.idx == lEnumerator.Current.Value.upgradeType)
					{
						if(lEnumerator.Current.Value.grade == 1)
						{
							vUpgrade				= lEnumerator.Current.Value;
							break;
						}
					}
				}
				else
				{
					if(vUpgradeType.idx == lEnumerator.Current.Value.upgradeType)
					{
						if(vUpgradeSave.grade == lEnumerator.Current.Value.grade)
						{
							vUpgrade				= lEnumerator.Current.Value;
							break;
						}
					}
				}
			}

			return true;
		}
	}
}
