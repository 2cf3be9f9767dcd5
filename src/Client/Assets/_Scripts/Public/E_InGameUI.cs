/*
 * Runs the in-game HUD: it shows HP, gold, stone and combo readouts, the Ready/Go countdown, the
 * elevator button and the game-over flow, and turns taps on the left and right boxes into unit
 * moves. When the layer is entered, onParser sizes the elevator from the saved high combo, then
 * onStart fills the labels and starts the Ready timer, which chains to onStartGo and then
 * onStartGame. Once pushGameData connects InGameInfomation, data changes arrive through
 * readFromDataInfomation and updateFromDataInfomation. Four Timers, ticked every frame with UI
 * time, drive the countdown and the combo, miss and game-over fades.
 */
using UnityEngine;
using define;
using utillity;
using sg;
using Extends;

//-------------------------------------------------------------------------------
public class E_InGameUI : Entity, TouchMgr.ITouchEvent, IDataInfomation, UnityAdsConnect.IUnityAdsEvent
{
	//-------------------------------------------------------------------------------
	// UI
	[SerializeField]
	private UISprite vUnitIcon;
	[SerializeField]
	private UIWidget vHPRoot;
	[SerializeField]
	private UIProgressBar vHP;
	[SerializeField]
	private UILabel vGoldText;
	[SerializeField]
	private UILabel vStoneText;
	[SerializeField]
	private UILabel vDrillPower;
	[SerializeField]
	private UIWidget vCombo;
	[SerializeField]
	private UISprite vComboBG;
	[SerializeField]
	private UILabel vComboText;
	[SerializeField]
	private UISprite vReady;
	[SerializeField]
	private UISprite vGo;
	[SerializeField]
	private UISprite vMiss;
	[SerializeField]
	private UISprite vGameOver;
	[SerializeField]
	private UISprite vFever;

	/// <summary>
	/// One sprite per buff slot; readFromDataInfomation fills slot i from the i-th equipped item
	/// and hides any slot that has no item.
	/// </summary>
	[SerializeField]
	private UISprite[] vBuffIcons;

	/// <summary>
	/// Left and right touch areas; onTouchIn maps a tap on either one to the unit. They are hidden
	/// before Go, during fever and during the elevator, so taps do nothing at those times.
	/// </summary>
	[SerializeField]
	private UIWidget vLeftBox;
	[SerializeField]
	private UIWidget vRightBox;

	/// <summary>
	/// Filled lazily by the unit property; some methods read it directly and depend on that
	/// property having run first.
	/// </summary>
	private E_Unit vUnit;

	// 엘리베이터
	[SerializeField]
	private UIButton vElevatorButton;

	[SerializeField]
	private UILabel vEVBlockText;
	[SerializeField]
	private UILabel vEVGoldText;

	/// <summary>
	/// Elevator state set in onParser: gold per press, blocks per press, blocks still left to
	/// grant, and the running count shown on the button.
	/// </summary>
	private int vEVPerGold;
	private int vEVPerCount;
	private int vEVLeaveCount;
	private int vEVShowCount;


	// 재화
	private ulong vGoldCount;
	private ulong vStoneCount;

	// 게임 정보
	private float vPlayTime;
	private ulong vComboCount;

	// 타이머
	private Timer vReadyGo							= new Timer();			// Ready Go
	private Timer vComboTimer						= new Timer();			// Combo timer
	private Timer vMissTimer						= new Timer();			// miss timer
	/// <summary>
	/// Revives still offered. It starts at 1, so the first game over asks for a revive and a later
	/// one does not.
	/// </summary>
	private int vResurrectionCount					= 1;					// 부활 카운트
	private Timer vGameOverTimer					= new Timer();			// 게임 오버 timer

	private GameObject vTouchObjct;

	private int vTouchID = -1;

	public override void OnApplicationFocus(bool _FocusStatus)
	{
	}

	/// <summary>
	/// When the app is paused, opens the pause popup unless a pause popup or result screen is
	/// already on a layer, so neither screen gets a second pause popup on top.
	/// </summary>
	public override void OnApplicationPause(bool _PauseStatus)
	{
		if(_PauseStatus)
		{
			bool _checkStatus = true;

			Vector<Entity> _entityList = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.pausepopui);
			if(0 != _entityList.count)
			{
				_checkStatus = false;
			}

			_entityList = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.resultui);
			if(0 != _entityList.count)
			{
				_checkStatus = false;
			}

			if(_checkStatus)
			{
				onPressedPause();
			}
		}
	}

	//-------------------------------------------------------------------------------
	public override void init()
	{
		vType = define.EntityType.ingameui;
		base.init ();
	}//init()

	//-------------------------------------------------------------------------------
	public override void destroy()
	{
		base.destroy ();
	}//destroy()

	//-------------------------------------------------------------------------------
	public override void enterLayer()
	{
		base.enterLayer ();

		onParser();
		onStart ();
	}//enterLayer()
	
	//-------------------------------------------------------------------------------
	public override void outLayer()
	{
		base.outLayer ();
	}//outLayer()

	//-------------------------------------------------------------------------------
	public override void pushGameData()
	{
		base.pushGameData ();

		// 터치 등록
		pushTouchRegistry (gameObject, this);

		// 게임 데이터 등록
		conectGameData (define.GameDataType.InGameInfomation);
	}//pushGameData()

	//-------------------------------------------------------------------------------
	public override void removeGameData()
	{
		base.removeGameData ();

		disconectGameData (define.GameDataType.InGameInfomation);
	}//removeGameData()

	//-------------------------------------------------------------------------------
	public override bool onBackPressed()
	{
		// Back opens the pause popup only while this UI is active, has a parent and world time is
		// above zero; otherwise it returns false and does nothing.
		if (true == gameObject.activeSelf && 
		    null != gameObject.transform.parent &&
		    0f < @global.sFunction.worldTime)
		{
			onPressedPause ();
			return true;
		}
		
		return false;
	}//onBackPressed()

	//-------------------------------------------------------------------------------
	public override void onUpdateFromLayer ()
	{
		base.onUpdateFromLayer ();

		// Timers advance on UI time, so their callbacks still fire while world time is 0 during
		// Ready and the game-over fade.
		vReadyGo.updateTimer (@global.sFunction.uiTime);
		vComboTimer.updateTimer (@global.sFunction.uiTime);
		vMissTimer.updateTimer (@global.sFunction.uiTime);
		vGameOverTimer.updateTimer (@global.sFunction.uiTime);

		// _play is a 0/1 gate, so play time only grows once the unit is past its first block.
		float _play = 0f;

		if (null != unit)
		{
			if(false == unit.isFirstBlock)
			{
				_play = 1f;
			}
		}

		vPlayTime += @global.sFunction.worldTime * _play;
	}//onUpdateFromLayer()

	//-------------------------------------------------------------------------------
	public override void onLateUpdateFromLayer ()
	{
		base.onLateUpdateFromLayer ();

		// HP 이동
		if(null != unit)
		{
			// Projects the unit's position to viewport coordinates with the world camera, then
			// back to world space with the UI camera, so the HP bar sits over the unit on screen,
			// raised by 0.25.
			Camera _worldCamera	= SingletonObject<LayerMgr>.instance.p_WorldCamera;
			Camera _uiCamera	= SingletonObject<LayerMgr>.instance.p_UICamera;
			
			Vector3 _viewPort	= _worldCamera.WorldToViewportPoint(unit.transform.position);
			Vector3 _worldPos	= _uiCamera.ViewportToWorldPoint(_viewPort);
			
			vHPRoot.transform.position = _worldPos + (Vector3.up * 0.25f);
		}
	}//onLateUpdateFromLayer()

	//-------------------------------------------------------------------------------
	public E_Unit unit
	{
		get
		{
			// Looks up the first entity of type unit and caches it; if none exists yet the field
			// stays null and the lookup repeats on the next access.
			if(null == vUnit)
			{
				Vector<Entity> _entityList = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.unit);
				vUnit = _entityList.get(0) as E_Unit;
			}

			return vUnit;
		}//get
	}

	//-------------------------------------------------------------------------------
	private ulong goldCount
	{
		get
		{
			return vGoldCount;
		}
		
		// Only stores the value; the gold label is redrawn separately by onShowGold, which also
		// subtracts elevator spending.
		set
		{
			if(vGoldCount != value)
			{
				vGoldCount = value;
			}
		}//set
	}//goldCount

	//-------------------------------------------------------------------------------
	private ulong stoneCount
	{
		set
		{
			// Redraws the stone label only when the value changes; updateFromDataInfomation then
			// overwrites that label with the total block count.
			if(vStoneCount != value)
			{
				vStoneCount = value;
				vStoneText.text = @global.sFunction.moneyToString(vStoneCount);
			}
		}//set
	}//stoneCount

	//-------------------------------------------------------------------------------
	public bool isTouchUnLock
	{
		get
		{
			// True only when both touch boxes are active; comparing with _lock, which is always
			// true, just requires vRightBox to be active.
			bool _lock = true;
			return (vLeftBox.gameObject.activeSelf && (vRightBox.gameObject.activeSelf == _lock));
		}
	}

	//-------------------------------------------------------------------------------
	public void onStart()
	{
		// 골드
		SaveInfomation _save	= SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
		// The gold label starts from saved gold; onShowGold later replaces it with saved plus
		// earned minus elevator gold.
		ulong _gold				= _save.gold;

		vGoldText.text			= _gold.ToString ();
		
		vDrillPower.text		= ((int)unit.unit.power).ToString();
		
		// sound
		SingletonObject<SoundMgr>.instance.playBGMFromWorld ("InGame_BGM");
		
		// 튜토리얼
		if(false == _save.isTipSkip)
		{
			// The tip overlay is loaded on every run until the save marks tips as skipped.
			SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject> (string.Empty, "tipui", "tipui", false);
		}
		
		// ready
		onStartReady();
		
		// Combo
		onStartCombo();

		// 초기화
		vPlayTime = 0f;
	}

    //-------------------------------------------------------------------------------
    public void onParser()
    {
		SaveInfomation _save		= SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

		// Elevator size is 80% of the saved high combo, rounded down to its leading digit below
		// 1000 or to whole hundreds above. For example, 1234 gives 987, a 3-digit string, so the
		// loop runs twice, 9.87 floors to 9 and vEVLeaveCount becomes 900.
		float _blockFloat			= Mathf.RoundToInt(_save.highCombo * 0.8f);
		string _blockInt			= _blockFloat.ToString();

		float _percentPer			= 1f;
		float _digitPer				= 1f;
		// The loop bound is the digit count capped at 3, so _digitPer is at most 100; for example,
		// 9876 becomes 98.76, which floors to 98, giving 9800.
		for(int i=1; i<((_blockInt.Length > 3) ? 3 : _blockInt.Length); ++i)
		{
			_percentPer *=	0.1f;
			_digitPer	*= 10f;
		}

		_blockFloat *= _percentPer;
		vEVLeaveCount				= Mathf.FloorToInt(Mathf.FloorToInt(_blockFloat) * _digitPer);

		// With 900 left, each press grants 180 blocks, a fifth of the total, for 54 gold, 30% of
		// that.
		vEVPerCount					= Mathf.RoundToInt (vEVLeaveCount * 0.2f);
		vEVPerGold					= Mathf.RoundToInt (vEVPerCount * 0.3f);
		// vEVShowCount starts at 0, so the button first shows one press's worth of blocks.
		vEVShowCount				+= vEVPerCount;
		vEVGoldText.text			= @global.sFunction.toString("{0}", vEVPerGold);
		vEVBlockText.text			= @global.sFunction.toString("{0}", vEVShowCount);

		// 엘리베이터 표시
		if(_save.gold < (ulong)vEVPerGold || 50 > vEVLeaveCount)
		{
			vElevatorButton.gameObject.SetActive(false);
		}
		else
		{
			vElevatorButton.gameObject.SetActive(true);
			// The elevator tip shows only once; the flag is saved right away so the tip does not
			// reappear in later runs.
			if(false == _save.isEVTip)
			{
				SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject> (string.Empty, "tipui", "evtipui", false);
	
				_save.isEVTip = true;
				_save.onSave ();
			}
		}


	}//onParser()
	
	//-------------------------------------------------------------------------------
	public void onFinish()
	{
		
	}//onFinish()

	//-------------------------------------------------------------------------------
	public void onPressedPause()
	{
		SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject> (string.Empty, "pausepopui", "pausepopui", false);
	}//onPressedPause()

	//-------------------------------------------------------------------------------
	public void onStartFever()
	{
		// Hiding both boxes stops steering taps and makes isTouchUnLock false until onFinishFever
		// runs.
		vLeftBox.gameObject.SetActive(false);
		vRightBox.gameObject.SetActive(false);
	}//onStartFever()

	//-------------------------------------------------------------------------------
	public void onFinishFever()
	{
		vLeftBox.gameObject.SetActive(true);
		vRightBox.gameObject.SetActive(true);
	}//onFinishFever()

	//-------------------------------------------------------------------------------
	public void onStartElevator()
	{
		vLeftBox.gameObject.SetActive(false);
		vRightBox.gameObject.SetActive(false);
	}//onStartElevator()
	
	//-------------------------------------------------------------------------------
	public void onFinishElevator()
	{
		// The button stays hidden for the rest of the run; only onParser, on the next layer entry,
		// can show it again.
		vLeftBox.gameObject.SetActive(true);
		vRightBox.gameObject.SetActive(true);

		vElevatorButton.gameObject.SetActive(false);
	}//onFinishElevator()

	//-------------------------------------------------------------------------------
	public void onPressedEV()
	{
		SaveInfomation _save			= SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
		InGameInfomation _ingame		= SingletonObject<GameDataMgr>.instance.getGameData<InGameInfomation>(define.GameDataType.InGameInfomation);

		// Affordability uses saved gold minus the gold already spent on the elevator this run,
		// cast to long so the difference can go negative instead of wrapping as ulong.
		if(((long)_save.gold - (long)_ingame.evgold) >= vEVPerGold && null != unit)
		{
			// The last press grants whatever is left: with 100 left and 180 per press, 100 blocks
			// go to the unit and the count drops to 0.
			if(vEVLeaveCount < vEVPerCount)
			{
				unit.onPushEVBlock(vEVLeaveCount);
				vEVShowCount	+= vEVLeaveCount;
				vEVLeaveCount	=  0;
			}
			else
			{
				vEVLeaveCount	-= vEVPerCount;
				vEVShowCount	+= vEVPerCount;
				unit.onPushEVBlock(vEVPerCount);
			}
			// Full price is charged even for a partial last press.
			_ingame.evgold += (ulong)vEVPerGold;

			if(0 != vEVLeaveCount)
			{
				vEVBlockText.text = @global.sFunction.toString("{0}", vEVShowCount);
			}
		}


		// After each press, the button is disabled once another press can't be paid for or no
		// blocks remain. With 900 left and 180 per press, this happens on the fifth press.
		if(((long)_save.gold - (long)_ingame.evgold) < vEVPerGold || 0 >= vEVLeaveCount)
		{
			vElevatorButton.enabled = false;
			vElevatorButton.SetState(UIButtonColor.State.Disabled, true);
		}

		// Redraws gold so the elevator spending shows at once.
		onShowGold ();
	}//onPressedEV()

	//-------------------------------------------------------------------------------
	// Ready
	//-------------------------------------------------------------------------------
	public void onStartReady()
	{
		// World time 0 freezes play while Ready shows, and the unit's work time is zeroed; after 2
		// seconds the timer calls onStartGo.
		@global.sValue.gWorldTime = 0f;

		vReady.gameObject.SetActive (true);
		vGo.gameObject.SetActive (false);

		vReadyGo.onStartTimer (2f, this.onStartGo);

		unit.workTime = 0f;

		SingletonObject<SoundMgr>.instance.playEffectFromWorld ("InGame_Ready");
	}//onStartReady()

	//-------------------------------------------------------------------------------
	public void onStartGo()
	{
		// Restores world time and shows Go for 0.5 seconds before onStartGame; the unit's work
		// time stays 0 until then.
		@global.sValue.gWorldTime = 1f;

		vReady.gameObject.SetActive (false);
		vGo.gameObject.SetActive (true);

		vReadyGo.onStartTimer (0.5f, this.onStartGame);

		SingletonObject<SoundMgr>.instance.playEffectFromWorld ("InGame_Go");
	}//onStartGo()

	//-------------------------------------------------------------------------------
	public void onStartGame()
	{
		vReady.gameObject.SetActive (false);
		vGo.gameObject.SetActive (false);

		vLeftBox.gameObject.SetActive (true);
		vRightBox.gameObject.SetActive (true);

		// The unit starts working only now, with HP refilled to its maximum.
		unit.workTime = 1f;

		// Uses the vUnit field directly; it is already set because onStartReady read the unit
		// property.
		vUnit.inGameInfomation.hp = vUnit.unit.hpMax;

		// Calls onFinishFever through the unit's ingameUI reference, which shows both touch boxes
		// on that UI.
		vUnit.ingameUI.onFinishFever ();

		unit.onChangeAniamtion("basic", "elevator");
	}//onStartGame()

	//-------------------------------------------------------------------------------
	// UI
	//-------------------------------------------------------------------------------
	public ulong comboCount
	{
		// Only changes react: a nonzero count is shown and restarts the 2.5-second fade, and a
		// drop to 0 shows Miss. Setting 0 when the count is already 0 shows nothing.
		set
		{
			if(vComboCount != value)
			{
				vComboCount = value;

				if(0 != vComboCount)
				{
					onStartCombo(@global.sFunction.moneyToString(vComboCount));
				}
				else
				{
					onStartMiss();
				}
			}
		}//set
	}//comboCount

	//-------------------------------------------------------------------------------
	public void onStartCombo()
	{
		// Makes the combo widget active but invisible and clears the count directly, bypassing the
		// setter so no Miss appears at the start of a run.
		vCombo.gameObject.SetActive (true);
		vCombo.alpha = 0f;

		// combo init
		vComboCount = 0;
	}//onStartCombo()

	//-------------------------------------------------------------------------------
	public void onStartCombo(string _value)
	{
		vCombo.alpha = 1f;

		vComboText.text = _value;
		// Each new value restarts the timer, so the label is fully visible at each hit and fades
		// out over 2.5 seconds.
		vComboTimer.onStartTimer (2.5f, this.onUpdateCombo, this.onFinishCombo);
	}//onStartCombo()

	//-------------------------------------------------------------------------------
	public void onUpdateCombo(float _value)
	{
		// Alpha falls as the timer's percent grows.
		vCombo.alpha = 1f - vComboTimer.getPercent();
	}//onUpdateCombo()

	//-------------------------------------------------------------------------------
	public void onFinishCombo()
	{
		vCombo.alpha = 0f;
	}//onFinishCombo()

	//-------------------------------------------------------------------------------
	public void onStartMiss()
	{
		vMiss.gameObject.SetActive (true);
		vMiss.alpha = 1f;

		// Miss appears at full alpha and fades over 1 second, driven the same way as the combo
		// fade.
		vMissTimer.onStartTimer (1f, this.onUpdateMiss, this.onFinishMiss);
	}//onStartMiss()
	
	//-------------------------------------------------------------------------------
	public void onUpdateMiss(float _value)
	{
		vMiss.alpha = 1f - vMissTimer.getPercent();
	}//onUpdateMiss()
	
	//-------------------------------------------------------------------------------
	public void onFinishMiss()
	{
		vMiss.alpha = 0f;
	}//onFinishMiss()

	//-------------------------------------------------------------------------------
	// GameOver
	//-------------------------------------------------------------------------------
	public void onStartGameOver()
	{
		// 부활
		if(0 < vResurrectionCount)
		{
			onRequestResurrection ();
		}
		else
		{
			InGameInfomation _inGame = SingletonObject<GameDataMgr>.instance.getGameData<InGameInfomation>(define.GameDataType.InGameInfomation);
			_inGame.playTime = vPlayTime;
			
			vGameOver.gameObject.SetActive (true);
			vGameOver.alpha = 0f;
			
			vGameOverTimer.onStartTimer (1f, this.onUpdateGameOver, this.onFinishGameOver);
			
			@global.sValue.gWorldTime = 0f;
		}
	}//onStartGameOver()

	//-------------------------------------------------------------------------------
	public void onUpdateGameOver(float _value)
	{
		// Fades in, the reverse of the combo and miss fades.
		vGameOver.alpha = vGameOverTimer.getPercent ();
	}//onUpdateGameOver()

	//-------------------------------------------------------------------------------
	public void onFinishGameOver()
	{
		vGameOver.alpha = 1f;

		SingletonObject<SoundMgr>.instance.stopBGMFromWorld ();
		SingletonObject<SoundMgr>.instance.playEffectFromWorld ("InGame_GameOverSE");
		
		// 결과 창
		bool _isShowAdvertising		= false;
		// Ads and the offline notice are only considered once the revive has been used. A player
		// who declined the revive still has a count of 1 and goes straight to results.
		if(0 >= vResurrectionCount)
		{
			SaveInfomation _save	= SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

			// 통신 체크
			if(true == @global.sFunction.isAvailableNetwork)
			{
				{
					// An ad is shown only if the save allows ads and the ad manager is ready; this
					// object is passed as the listener, and onResult opens results afterwards.
					if(true == _save.isUseAdvertising && SingletonObject<AdvertisingMgr>.instance.isReady)
					{
						_isShowAdvertising	= true;
						SingletonObject<AdvertisingMgr>.instance.onShow(this);
					}
				}
			}
			else
			{
				// With no network, shows an OK box with label text 55, and results still open
				// below.
				E_OkBox.create(string.Empty, @global.sFunction.onLabelLoadText(55));
			}
		}

		if(false == _isShowAdvertising)
		{
			SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject> (string.Empty, "resultui", "resultui", false);
		}
	}//onFinishGameOver()

	//-------------------------------------------------------------------------------
	private void onRequestResurrection()
	{
		// Picks one of two prompt texts based on the save's ad setting; both answers go to
		// onReciverResurrection.
		SaveInfomation _info = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
		if(_info.isUseAdvertising)
		{
			E_YesOrNoBox.create (@global.sFunction.onLabelLoadText(31), this.onReciverResurrection);
		}
		else
		{
			E_YesOrNoBox.create (@global.sFunction.onLabelLoadText(32), this.onReciverResurrection);
		}


	}//onRequestResurrection()

	//-------------------------------------------------------------------------------
	private void onReciverResurrection(bool _value)
	{
		if(true == _value)
		{
			// Yes spends the revive and plays the resurrection animation; with the count now 0,
			// the next game over goes straight to the fade.
			vResurrectionCount--;

			unit.onChangeAniamtion("basic", "resurrection");
		}
		else
		{
			// No repeats the final branch of onStartGameOver; keep the two in step if either
			// changes.
			InGameInfomation _inGame = SingletonObject<GameDataMgr>.instance.getGameData<InGameInfomation>(define.GameDataType.InGameInfomation);
			_inGame.playTime = vPlayTime;

			vGameOver.gameObject.SetActive (true);
			vGameOver.alpha = 0f;

			vGameOverTimer.onStartTimer (1f, this.onUpdateGameOver, this.onFinishGameOver);

			@global.sValue.gWorldTime = 0f;
		}
	}//onReciverResurrection()

	//-------------------------------------------------------------------------------
	//광고 비디오 리슨
	//-------------------------------------------------------------------------------
	public void onResult(UnityAdsConnect.Advertising _object, UnityAdsConnect.eResult _result)
	{
		// Every result, skip and failure included, ends the same way: the results screen is opened
		// through a queued event action.
		switch(_result)
		{
		case UnityAdsConnect.eResult.skip: break;		// 광고 스킵
		case UnityAdsConnect.eResult.failed: break;		// 광고 오류
		case UnityAdsConnect.eResult.expired: break;	// 만료된 콜백
		case UnityAdsConnect.eResult.ok:				// 성공

			break;
		}

		EventActionMgr.eventPush(EventAction.createWithNone(this.onOpenResultUI));
	}//onResult()

	//-------------------------------------------------------------------------------
	private void onOpenResultUI()
	{
		SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject> (string.Empty, "resultui", "resultui", false);
	}//onOpenResultUI()

	//-------------------------------------------------------------------------------
	// TouchMgr Event
	//-------------------------------------------------------------------------------
	public void onTouchIn(TouchMgr.TouchRegistry _touchRegistry, TouchMgr.TouchInfo _value)
	{
		if(null == _value) { return; }

		if(null != _value.touchInObject)
		{
			// A tap on the left or right box steers the unit; a tap on any other object is
			// ignored.
			if(_value.touchInObject.Equals(vLeftBox.gameObject))
			{
				unit.onTouchLeft();
			}
			else if(_value.touchInObject.Equals(vRightBox.gameObject))
			{
				unit.onTouchRight();
			}
		}
	}//onTouchIn()

	//-------------------------------------------------------------------------------
	public void onTouch(TouchMgr.TouchRegistry _touchRegistry, TouchMgr.TouchInfo _value)
	{
	}//onTouch()
	
	//-------------------------------------------------------------------------------
	public void onTouchOut(TouchMgr.TouchRegistry _touchRegistry, TouchMgr.TouchInfo _value)
	{
		if(null == _value) { return; }
	}//onTouchOut()
	
	//-------------------------------------------------------------------------------
	// Data Method
	//-------------------------------------------------------------------------------
	public void readFromDataInfomation(GameData _GameData)
	{
		// Ignores data other than InGameInfomation. Full refresh: HP, gold, stone, unit icon and
		// buff icons.
		GameDataType _type = _GameData.p_DataType;
		if (_type != define.GameDataType.InGameInfomation) return;

		InGameInfomation _data = _GameData as InGameInfomation;

		// hp
		vHP.value				= _data.hpProgress;

		// gold
		goldCount				= _data.gold;

		stoneCount				= (ulong)_data.stone;

		// gold
		onShowGold();

		// icon
		vUnitIcon.spriteName	= unit.unit.code;

		// Copies the equipped items into a list so slot i shows item i; a null entry hides its
		// slot.
		Vector<ItemEquip> _items = new Vector<ItemEquip>();
		
		_items.push (_data.itemEquips.vValuesArray);

		for(int i=0; i<vBuffIcons.Length; ++i)
		{
			UISprite _icon	= vBuffIcons[i];
			ItemEquip _itemEquip = _items.get(i);
			if(null != _itemEquip)
			{
				_icon.gameObject.SetActive(true);
				_icon.spriteName = _itemEquip.vItemType.icon;
			}
			else
			{
				_icon.gameObject.SetActive(false);
			}
		}
	}//readFromDataInfomation()

	//-------------------------------------------------------------------------------
	public void updateFromDataInfomation(GameData _GameData)
	{
		// Lighter refresh than readFromDataInfomation: it skips the icons but also pushes the
		// combo count.
		GameDataType _type = _GameData.p_DataType;
		if (_type != define.GameDataType.InGameInfomation) return;
		
		InGameInfomation _data = _GameData as InGameInfomation;

		// hp
		vHP.value			= _data.hpProgress;

		// gold
		goldCount			= _data.gold;

		// stone
		stoneCount			= (ulong)_data.stone;

		// gold
		onShowGold();

		// Overwrites the stone label the stoneCount setter just drew, so during updates it shows
		// the total block count.
		vStoneText.text = _data.totalBlockCount.ToString ();

		//----//----//----//----//----//----//
		// combo
		comboCount			= _data.combo;

	}//updateFromDataInfomation()

	//-------------------------------------------------------------------------------
	private void onShowGold()
	{
		// Shown gold is saved gold plus gold earned this run minus elevator gold: for example, 500
		// saved, 40 earned and 54 spent shows 486.
		SaveInfomation _save	= SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
		InGameInfomation _ingame = SingletonObject<GameDataMgr>.instance.getGameData<InGameInfomation>(define.GameDataType.InGameInfomation);

		ulong _gold = _save.gold;
		ulong _evGold = _ingame.evgold;

		vGoldText.text = @global.sFunction.moneyToString (_gold + goldCount - _evGold);
	}//onShowGold()


}//E_InGameUI
