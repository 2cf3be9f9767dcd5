/*
 * Holds the live state of one play session: distance, fever and hp with their caps, combo and
 * block counts, play time and earned currencies. onLoadInGame must run first; it takes the unit,
 * fever item and equipped items, resets every counter, uses up one of each equipped saved item and
 * saves. Most setters store the value and then call write(). onFeverTime refills the fever gauge
 * from a fever item. onFinishInGame adds the session totals to SaveInfomation, saves, and submits
 * the block total as a leaderboard score.
 */
using UnityEngine;
using System.Collections.Generic;

using staticData;
using sg;
using GameCenter;

public partial class InGameInfomation : GameData
{
	private Map<ulong, Extends.ItemEquip> vItemEquips;
	private Extends.ItemFever vFeverItem;
	private Extends.Unit vUnit;
	
	private float vDistance;
	
	private float vFever;
	private float vFeverMax;

	private float vHp;
	private float vHpMax;

	private ulong vCumulativeCombo;
	private ulong vCombo;
	private ulong vComboMax;

	private ulong vEVBlockCount;
	private ulong vBlockCount;
	private float vPlayTime;

	private ulong vGold;
	private ulong vEvGold;
	private ulong vCash;
	private long vStone1;
	private long vStone2;
	private long vStone3;
	private long vStone4;

	public InGameInfomation()
	{
	}
	
	public override void init ()
	{
		base.init ();
		
		vDataType = define.GameDataType.InGameInfomation;
	}
	
	public override void destroy ()
	{
		base.destroy ();
	}
	
	public override void gameDataUpDate ()
	{
		base.gameDataUpDate ();
	}

	public override void onPause(bool _value)
	{

	}
	public override void onResume(bool _value)
	{

	}
	
	protected override void writeData ()
	{
		base.writeData ();
	}

	public Extends.ItemFever feverItem
	{
		get{return vFeverItem;}
	}
	public Map<ulong, Extends.ItemEquip> itemEquips
	{
		get{return vItemEquips;}
	}
	public float distance
	{
		get{ return vDistance;}
		set{ 
			vDistance = value;
			write();
		}
	}
	public float fever
	{
		get{ return vFever;}
		// Only the upper bound is enforced: with feverMax 1.0, assigning 1.4 stores 1.0, while a
		// negative value is kept as given.
		set{ 
			vFever = value;
			if(vFever > vFeverMax)
			{
				vFever = vFeverMax;
			}
			write();
		}
	}
	public float feverMax
	{
		get{ return vFeverMax;}
	}
	/// <summary>
	/// Clamped to 0..1, e.g. fever 0.5 with feverMax 2 gives 0.25, and fever 3 with feverMax 2
	/// gives 1.
	/// </summary>
	public float feverProgress
	{
		get{ 
			float _value = fever/feverMax;
			if(0.0f > _value)
			{
				return 0.0f;
			}
			if(1.0f < _value)
			{
				return 1.0f;
			}
			return _value;
		}
	}
	public float hp
	{
		get{ return vHp;}
		set{ 
			vHp = value;
			if(vHp > hpMax)
			{
				vHp = hpMax;
			}
			write();
		}
	}
	public float hpMax
	{
		get{ return vHpMax;}
	}
	public float hpProgress
	{
		get{ 
			// Only negative results are raised to 0, e.g. hp 30 of hpMax 120 gives 0.25.
			float _value = hp/hpMax;
			if(0.0f > _value)
			{
				return 0.0f;
			}
			return _value;
		}
	}
	public ulong cumulativeCombo
	{
		get{ return vCumulativeCombo;}
		set{ vCumulativeCombo = value;}
	}
	public ulong combo
	{
		get{ return vCombo;}
		// Raising combo past comboMax lifts comboMax with it, and resetting combo to 0 leaves
		// comboMax as is, so comboMax keeps the highest value set since onLoadInGame.
		set{ 
			vCombo = value;
			if(vComboMax < vCombo)
			{
				vComboMax = vCombo;
			}
			write();
		}
	}
	public ulong comboMax
	{
		get{ return vComboMax;}
	}
	public ulong evBlockCount
	{
		get{ return vEVBlockCount;}
		set{ 
			vEVBlockCount = value;
			write();
		}
	}	
	public ulong blockCount
	{
		get{ return vBlockCount;}
		set{ 
			vBlockCount = value;
			write();
		}
	}
	public ulong totalBlockCount
	{
		get{return blockCount + evBlockCount;}
	}
	public float playTime
	{
		get{ return vPlayTime;}
		set{ 
			vPlayTime = value;
			write();
		}
	}
	public ulong gold
	{
		get{ return vGold;}
		set{ 
			vGold = value;
			write();
		}
	}
	public ulong evgold
	{
		get{ return vEvGold;}
		set{ 
			vEvGold = value;
			write();
		}
	}
	public string goldText
	{
		get{return sFunction.moneyToString(gold);}
	}
	public ulong cash
	{
		get{ return vCash;}
		set{ 
			vCash = value;
			write();
		}
	}
	public long stone
	{
		get{ return stone1 + stone2 + stone3 + stone4;}
	}
	public long stone1
	{
		get{ return vStone1;}
		set{ 
			vStone1 = value;
			write();
		}
	}
	public long stone2
	{
		get{ return vStone2;}
		set{ 
			vStone2 = value;
			write();
		}
	}
	public long stone3
	{
		get{ return vStone3;}
		set{ 
			vStone3 = value;
			write();
		}
	}
	public long stone4
	{
		get{ return vStone4;}
		set{ 
			vStone4 = value;
			write();
		}
	}

	/// <summary>
	/// _unit and _itemEquips are dereferenced, so neither may be null. Most counters are assigned
	/// to their fields directly, so those resets do not call write().
	/// </summary>
	public void onLoadInGame(Extends.Unit _unit, Extends.ItemFever _feverItem, Map<ulong, Extends.ItemEquip> _itemEquips)
	{
		vUnit = _unit;
		vFeverItem = _feverItem;
		vItemEquips = _itemEquips;
		
		vHp = vUnit.hpMax;
		vHpMax = vUnit.hpMax;
		vFever = 0.0f;
		vFeverMax = 1.0f;
		vPlayTime = 0.0f;
		vGold = 0;
		vBlockCount = 0;
		vEVBlockCount = 0;
		vCombo = 0;
		vComboMax = 0;
		vCumulativeCombo = 0;
		vEvGold = 0;
		// The stones are reset through their setters, so each of these four assignments calls
		// write().
		stone1 = 0;
		stone2 = 0;
		stone3 = 0;
		stone4 = 0;

		{
			// Each equipped item whose saved entry has a non-zero count loses one, and the count
			// is floored at 0. The onSave call below then stores the changed counts.
			Dictionary<ulong, Extends.ItemEquip>.Enumerator kItemEquips = vItemEquips.enumerator;
			while(kItemEquips.MoveNext())
			{
				if(null != kItemEquips.Current.Value.vSaveItem)
				{
					if(0 != kItemEquips.Current.Value.vSaveItem.count)
					{
						kItemEquips.Current.Value.vSaveItem.count--;
						if(0 > kItemEquips.Current.Value.vSaveItem.count)
						{
							kItemEquips.Current.Value.vSaveItem.count = 0;
						}
					}
				}
			}
		}

		SaveInfomation _save = GameDataMgr.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
		_save.onSave();
	}
	public void onFeverTime(Extends.ItemFever _fever)
	{
		// A null item only clears vFeverItem and leaves the gauge unchanged. Otherwise fever and
		// feverMax both take the item's feverMax, so the gauge starts full.
		if(null == _fever)
		{
			vFeverItem = null;
			return;
		}

		vFeverItem = _fever;
		vFever = _fever.feverMax;
		vFeverMax = _fever.feverMax;
	}
	public void onFinishInGame()
	{
		SaveInfomation _save = GameDataMgr.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
		// Only gold not counted as evgold is added to the saved total: with gold 500 and evgold
		// 120, the save gains 380. evgold is then cleared through its setter.
		_save.gold += gold - evgold;
		evgold = 0;
		_save.highPlayTime = playTime;
		_save.cumulativePlayTime += playTime;
		// highCombo receives the block total rather than comboMax, and the same total, cast to
		// int, is sent as the score.
		_save.highCombo = totalBlockCount;
		_save.onSave();

		onRequestScore((int)totalBlockCount);
	}
	void onRequestScore(int _value)
	{
		// The score goes out as a formatted string under gScoreRank, and onReciveScore does
		// nothing with the result.
		GameCenter.GameCenter.requestLeaderboardSocre(GameCenter.GameCenter.gScoreRank, "int", sFunction.toString("{0}", _value), onReciveScore);
	}
	void onReciveScore(bool _value)
	{

	}
}
