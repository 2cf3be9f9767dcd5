/*
 * Shows the end-of-game results and handles the double-gold reward. On entering the layer, onStart
 * closes pause popups, fills the fixed captions from the text table and may show an interstitial
 * ad. It then resets the double-gold buttons and the new-high markers. Values from
 * InGameInfomation arrive through readFromDataInfomation and updateFromDataInfomation. With
 * advertising enabled in save data, the ad button pulses; pressing it asks for confirmation and
 * shows a rewarded ad, and a completed view doubles the gold. Without advertising, gold is doubled
 * straight away during onStart. destroy calls onFinish, which ends the in-game session data.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using sg;

/**
* @Class	E_ResultUI
* @Date		2016-02-19
* @brief		게임 결과 UI
*/
public class E_ResultUI : Entity , IDataInfomation , ADMobConnect.IADMobEvent , UnityAdsConnect.IUnityAdsEvent
{
	#region attribute
	[SerializeField]	private UILabel vMaxCombo;
	[SerializeField]	private UILabel vPlayTime;
	[SerializeField]	private UILabel vBluckCount;
	[SerializeField]	private UILabel vScore;
	[SerializeField]	private UILabel vHighScore;
	/// <summary>
	/// These labels receive fixed captions in onStart; the v-prefixed labels above receive game
	/// values.
	/// </summary>
	[SerializeField]	private UILabel MaxCombo;
	[SerializeField]	private UILabel PlayTime;
	[SerializeField]	private UILabel BluckCount;
	[SerializeField]	private UILabel exitlabel;
	[SerializeField]	private UILabel replaylabel;

	/// <summary>
	/// This set is used when save data enables advertising; the vDoubleGold set below is used
	/// otherwise.
	/// </summary>
	[SerializeField]	private UISprite	vAdvertisingDoubleGoldButton;
	[SerializeField]	private UISprite	vAdvertisingDoubleGoldSprite;
	[SerializeField]	private UILabel		vAdvertisingDoubleGoldLabel;
	[SerializeField]	private BoxCollider2D vAdvertisingDoubleGoldCollider2D;
	[SerializeField]	private UISprite vDoubleGoldButton;
	[SerializeField]	private UISprite vDoubleGoldSprite;
	[SerializeField]	private UILabel vDoubleGoldLabel;
	[SerializeField]	private BoxCollider2D vDoubleGoldCollider2D;
	[SerializeField]	private UISprite vNewHighCombo;
	[SerializeField]	private UISprite vNewHighScore;


	/// <summary>
	/// Drives the ad button's pulsing brightness; onUpdateFromLayer advances it by uiTime × 360.
	/// </summary>
	private utillity.Signal vLightingButtonSignal = new utillity.Signal();

	#endregion

	#region E_ResultUI - constructor
	public override void init()
	{
		vType = define.EntityType.resultui;

		base.init();

		vAdvertisingDoubleGoldButton.Bright(true);
		vAdvertisingDoubleGoldSprite.Bright(true);

	}
	#endregion
	#region E_ResultUI - destructor
	public override void destroy()
	{
		base.destroy();

		// Runs after base.destroy and tells InGameInfomation the game has finished.
		this.onFinish();
	}
	#endregion

	#region override
	public override void enterLayer ()
	{
		base.enterLayer ();

		
		this.onStart();
	}
	public override void outLayer ()
	{
		
		base.outLayer ();
		
		
		
	}
	public override void pushGameData ()
	{
		base.pushGameData ();
		this.conectGameData( define.GameDataType.InGameInfomation );
		
		// 광고 연결
		ADMobConnect.onConnect( ADs.InterstitialList.g01, this );
	}
	public override void removeGameData ()
	{
		base.removeGameData ();

		this.disconectGameData( define.GameDataType.InGameInfomation );
		
		// 광고 제거
		ADMobConnect.onDisconnect( ADs.InterstitialList.g01, this );
		
	}
	#endregion
	
	#region override ( E_Entity )
	//! 뒤로가기 버튼
	public override bool onBackPressed()
	{
		// The back press is consumed only while the object is active and has a parent; it then
		// goes to the main scene.
		if( gameObject.activeSelf && null != gameObject.transform.parent )
		{
			this.onGoNextScene();
			return true;
		}
		
		return false;
	}	
	//! update
	public override void onUpdateFromLayer ()
	{
		base.onUpdateFromLayer ();

		vLightingButtonSignal.updateSignal( global.sFunction.uiTime * 360f );
	}
	//! lateUpdate
	public override void onLateUpdateFromLayer ()
	{
		base.onLateUpdateFromLayer ();
	}
	#endregion

	#region E_ResultUI - static functions
	#endregion
	#region E_ResultUI - functions
	//! 초기화
	public void onStart()
	{
		Vector< Entity > vList = SingletonObject< LayerMgr >.instance.getEntityList( define.EntityType.pausepopui );
		for( int iIndex = 0; iIndex < vList.count; ++iIndex )
		{
			E_PausepopUI vPausepopUI = vList.get( iIndex ) as E_PausepopUI;
			// Calls onPressExit on every pause popup so none stays open over the results.
			vPausepopUI.onPressExit();
		}

		MaxCombo.text = global.sFunction.onLabelLoadText( 15 );
		PlayTime.text = global.sFunction.onLabelLoadText( 16 );
		BluckCount.text = global.sFunction.onLabelLoadText( 17 );
		exitlabel.text = global.sFunction.onLabelLoadText( 18 );
		replaylabel.text = global.sFunction.onLabelLoadText( 13 );

		SaveInfomation vSaveInfomation = SingletonObject< GameDataMgr >.instance.getGameData< SaveInfomation >( define.GameDataType.SaveInfomation );

		// 네트워크 체크 및 광고 여부
		if( global.sFunction.isAvailableNetwork )
		{
			if( vSaveInfomation.isUseAdvertising )
			{
				ADMobConnect.onShow( ADs.InterstitialList.g01 );
			}
		}
		else
			E_OkBox.create( string.Empty , global.sFunction.onLabelLoadText( 55 ) , null );


		// 버튼 활성화 
		this.onInitDoubleGoldButton();
		
		// 최대 콤보
		this.onInitNewHighCombo();
		// 최대 점수
		this.onInitNewHighScore();
	}
	//! 종료
	public void onFinish()
	{
		InGameInfomation vInGameInfomation =  SingletonObject< GameDataMgr >.instance.getGameData< InGameInfomation >( define.GameDataType.InGameInfomation );
		// Without in-game data there is nothing to finish.
		if( null == vInGameInfomation ) return;
		
		vInGameInfomation.onFinishInGame();
	}

	//! 다음 Scene 으로
	public void onGoNextScene()
	{
		global.sFunction.setScene( define.SceneType.main );

	}
	//! 인게임으로 이동
	public void onGoGameScene()
	{
		global.sFunction.setScene( define.SceneType.game );
	}
	#endregion

	#region E_ResultUI - IDataInfomation implements

	public void readFromDataInfomation( GameData _GameData )
	{
		switch( _GameData.p_DataType )
		{
			case define.GameDataType.InGameInfomation :
			{	
				SaveInfomation vSaveInfomation = SingletonObject< GameDataMgr >.instance.getGameData< SaveInfomation >( define.GameDataType.SaveInfomation );
				InGameInfomation vInGameData = _GameData as InGameInfomation;
				
				// vMaxCombo gets gold; vBluckCount and vScore get totalBlockCount; vHighScore gets
				// the saved highCombo. Play time uses two decimals, e.g. 12.3456 becomes "12.35".
				vMaxCombo.text = vInGameData.gold.ToString();
				vBluckCount.text = vInGameData.totalBlockCount.ToString();
				vPlayTime.text = string.Format( "{0:F2}" , vInGameData.playTime );
				vScore.text = vInGameData.totalBlockCount.ToString();
				vHighScore.text = vSaveInfomation.highCombo.ToString();
				
				// Any gold earned shows the double-gold text. The new-high marker shows when
				// totalBlockCount exceeds the saved highCombo.
				if( vInGameData.gold >= 1 ) 
				{
					// 광고 2배 확인
					this.onShowDoubleGold();
					
				}
				if( vInGameData.totalBlockCount > vSaveInfomation.highCombo )
				{
					// 최대 점수
					this.onShowNewHighScore();
				}
			}
			break;
		}
	}
	public void updateFromDataInfomation( GameData _GameData )
	{
		// Applies the same label and marker logic as readFromDataInfomation when the data changes
		// later.
		switch( _GameData.p_DataType )
		{
		case define.GameDataType.InGameInfomation :
		{	
				
				SaveInfomation vSaveInfomation = SingletonObject< GameDataMgr >.instance.getGameData< SaveInfomation >( define.GameDataType.SaveInfomation );
				InGameInfomation vInGameData = _GameData as InGameInfomation;
				
				vMaxCombo.text = vInGameData.gold.ToString();
				vBluckCount.text = vInGameData.totalBlockCount.ToString();
				vPlayTime.text = string.Format( "{0:F2}" , vInGameData.playTime );
				vScore.text = vInGameData.totalBlockCount.ToString();
				vHighScore.text = vSaveInfomation.highCombo.ToString();

			
				if( vInGameData.gold >= 1 ) 
				{
					// 광고 2배 확인
					this.onShowDoubleGold();

				}
				if( vInGameData.totalBlockCount > vSaveInfomation.highCombo )
				{
					this.onShowNewHighScore();
				}
			}
			break;
		}
	}
	#endregion

	#region E_ResultUI - IADMobEvent implements
	//광고 열림
	public void onAdLoaded( ADMobConnect.Advertising _object , System.EventArgs _event )
	{
		// The AdMob handlers only log the event name; onAdRewarded also logs the reward type and
		// amount but grants no gold.
		global.sFunction.debugLog( "onAdLoaded" );
	}
	//광고 열기 실패
	public void onAdFailedToLoad( ADMobConnect.Advertising _object , AdFailedToLoadEventArgs _event )
	{
		global.sFunction.debugLog( "onAdFailedToLoad" );
	}
	//광고 여는 중
	public void onAdOpening( ADMobConnect.Advertising _object , System.EventArgs _event )
	{
		global.sFunction.debugLog( "onAdOpening" );
	}
	//광고 닫음
	public void onAdClosed( ADMobConnect.Advertising _object , System.EventArgs _event )
	{
		global.sFunction.debugLog( "onAdClosed" );
	}
	//앱 이탈
	public void onAdLeavingApplication( ADMobConnect.Advertising _object , System.EventArgs _event )
	{
		global.sFunction.debugLog( "onAdLeavingApplication" );
	}
	//광고 시작
	public void onAdStarted( ADMobConnect.Advertising _object , System.EventArgs _event )
	{
		global.sFunction.debugLog( "onAdStarted" );
	}
	//보상
	public void onAdRewarded( ADMobConnect.Advertising _object , GoogleMobileAds.Api.Reward _event )
	{
		global.sFunction.debugLog( global.sFunction.toString( "onAdRewarded {0} {1}" , _event.Type , _event.Amount ) );
	}
	#endregion

	#region E_ResultUI - IUnityAdsEvent implements
	public void onResult( UnityAdsConnect.Advertising _object , UnityAdsConnect.eResult _result )
	{
		// Only a completed view grants the reward; skip, failure and expiry do nothing.
		switch( _result )
		{
		case UnityAdsConnect.eResult.skip: // 광고를 건뜀
			{
			}
			break;
		case UnityAdsConnect.eResult.failed: // 광고 로드 실패
			{
			}
			break;
		case UnityAdsConnect.eResult.expired: // 유효하지 않는 광고
			{
			}
			break;
		case UnityAdsConnect.eResult.ok: // 광고 시청 완료
			{
				// 보상
				EventActionMgr.eventPush( EventAction.createWithNone( doDubleGold ) );
			}
			break;
		}
	}
	#endregion
	
	#region E_ResultUI - function( business )
	/*
	! @brief Double Gold Function
	*/
		//! DoubleGold UI 초기화
	private void onInitDoubleGoldButton()
	{
		// Hides both buttons and restores white colors, empty text and enabled colliders before
		// choosing which button to show.
		vAdvertisingDoubleGoldButton.gameObject.SetActive( false );
		vDoubleGoldButton.gameObject.SetActive( false );
		
		vAdvertisingDoubleGoldButton.color = Color.white;
		vAdvertisingDoubleGoldSprite.color = Color.white;
		vAdvertisingDoubleGoldLabel.color = Color.white;
		vAdvertisingDoubleGoldLabel.text = string.Empty;
		vAdvertisingDoubleGoldCollider2D.enabled = true;
		
		vDoubleGoldButton.color = Color.white;
		vDoubleGoldSprite.color = Color.white;
		vDoubleGoldLabel.color = Color.white;
		vDoubleGoldLabel.text = string.Empty;
		vDoubleGoldCollider2D.enabled = true;
		
		// 세이브 데이터 가져 옴 
		SaveInfomation vSaveInfomation = SingletonObject< GameDataMgr >.instance.getGameData< SaveInfomation >( define.GameDataType.SaveInfomation );
		InGameInfomation vInGameInfomation = SingletonObject< GameDataMgr >.instance.getGameData< InGameInfomation >( define.GameDataType.InGameInfomation );
		// With gold below 1, both buttons stay hidden.
		if( vSaveInfomation.isUseAdvertising )
		{
			if( vInGameInfomation.gold >= 1 )
			{
				vAdvertisingDoubleGoldButton.gameObject.SetActive( true );
				vAdvertisingDoubleGoldSprite.gameObject.SetActive( true );
				// 광고 보상을 보여 준다.
				this.onStartLighttingSprite();
			}
		}
		else
		{
			if( vInGameInfomation.gold >= 1 )
			{
				vDoubleGoldButton.gameObject.SetActive( true );

				// 광고가 활성화 되지 않았기 때문에 그냥 적용한다.
				this.doDubleGold();
			}
		}
	}
	//! 2배 보상을 보여준다.
	private void onShowDoubleGold()
	{
		// 광고 여부를 알기 위해 세이브 데이터를 얻어 온다.
		SaveInfomation vSaveInfomation = SingletonObject< GameDataMgr >.instance.getGameData< SaveInfomation >( define.GameDataType.SaveInfomation );
		// With ads the label shows text 49. Without ads it shows text 38, and the collider is
		// disabled so that button cannot be pressed.
		if( vSaveInfomation.isUseAdvertising ) 
			vAdvertisingDoubleGoldLabel.text = global.sFunction.onLabelLoadText( 49 );
		else
		{
			vDoubleGoldLabel.text = global.sFunction.onLabelLoadText( 38 );
			vDoubleGoldCollider2D.enabled = false;
		}
	}
	//! 2배를 누를 경우 호출
	public void onAdvertisingDoubleGold()
	{
		SaveInfomation vSaveInfomation = SingletonObject< GameDataMgr >.instance.getGameData< SaveInfomation >( define.GameDataType.SaveInfomation );
		
		SingletonObject< SoundMgr >.instance.playEffectFromUI( "PopUp_Open" );
		if( global.sFunction.isAvailableNetwork )
		{
			if( vSaveInfomation.isUseAdvertising )
			{
				// If AdvertisingMgr is not ready, the press only plays the sound.
				if( SingletonObject< AdvertisingMgr >.instance.isReady )
				{
					E_YesOrNoBox.create( global.sFunction.onLabelLoadText( 37 ) , this.onSelectAdvertising );
				}
			}
			else
			{
			}
		}
		else
			E_OkBox.create( string.Empty , global.sFunction.onLabelLoadText( 55 ) , null );
	}
	//! 박싱 유니티 이벤트
	private void onSelectAdvertising( bool _value )
	{
		if( _value ) 
		{
			// Shows the ad with this as receiver; the outcome comes back through onResult.
			SingletonObject< AdvertisingMgr >.instance.onShow( this );
		}
	}
	//! 2배를 지급 한다.
	private void doDubleGold()
	{
		SaveInfomation vSaveInfomation = SingletonObject< GameDataMgr >.instance.getGameData< SaveInfomation >( define.GameDataType.SaveInfomation );
		
		InGameInfomation vInGameInfomation = SingletonObject< GameDataMgr >.instance.getGameData< InGameInfomation >( define.GameDataType.InGameInfomation );
		ulong vGold = vInGameInfomation.gold;
		// Doubles an unsigned value, e.g. 15 becomes 30. Each call doubles again, which is why
		// both branches disable the button's collider.
		vInGameInfomation.gold = vGold * 2;
		
		if( vSaveInfomation.isUseAdvertising )
		{
			// Stops the pulse, sets brightness back to 1, greys the button and label, and hides
			// the sprite.
			vLightingButtonSignal.resetSignal();
			vAdvertisingDoubleGoldButton.Bright( 1f );
			vAdvertisingDoubleGoldSprite.Bright( 1f );
			vAdvertisingDoubleGoldLabel.text = global.sFunction.onLabelLoadText( 54 );
			vAdvertisingDoubleGoldButton.color = Color.gray;
			vAdvertisingDoubleGoldSprite.gameObject.SetActive( false );
			vAdvertisingDoubleGoldLabel.color = Color.gray;
			vAdvertisingDoubleGoldCollider2D.enabled = false;
		}
		else
		{
			vDoubleGoldCollider2D.enabled = false;
		}
	}
	
	/*
	! @brief New High Combo Function
	*/
		//! New High Combo 초기화
	private void onInitNewHighCombo()
	{
		vNewHighCombo.gameObject.SetActive( false );
	}
	//! New High Combo 표시
	private void onShowNewHighcombo()
	{
		vNewHighCombo.gameObject.SetActive( true );
	}
	/*
	! @brief New High Score Function
	*/
		//! New High Score 초기화
	private void onInitNewHighScore()
	{
		vNewHighScore.gameObject.SetActive( false );
	}
	//! New High Score 표시
	private void onShowNewHighScore()
	{
		vNewHighScore.gameObject.SetActive( true );
	}
	
	
	/*
	! @brief Signal Function
	*/
		private void onStartLighttingSprite()
	{
		// Runs the signal from 0 to 360. The finish callback restarts it with the same arguments,
		// so the pulse repeats until doDubleGold resets it.
		vLightingButtonSignal.onStartSignal( 0 , 360 , this.onUpdateLighttingSprite , this.onFinishLighttingSprite );
	}
	private void onUpdateLighttingSprite( float _delta )
	{
		float vValue = vLightingButtonSignal.value;
		// Applies brightness 1.5 plus half the signal value to both the button and its sprite.
		vAdvertisingDoubleGoldButton.Bright( 1.5f + vValue * 0.5f );
		vAdvertisingDoubleGoldSprite.Bright( 1.5f + vValue * 0.5f );
	}
	private void onFinishLighttingSprite()
	{
		vLightingButtonSignal.onStartSignal( 0 , 360 , this.onUpdateLighttingSprite , this.onFinishLighttingSprite );
	}
	#endregion
}
