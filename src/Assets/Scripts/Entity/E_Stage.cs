/*
 * Scrolls a vertical strip of background blocks upward each layer update and keeps the strip
 * covering a region that reaches half a screen beyond the top and bottom edges. onParser must run
 * first. It captures and widens the screen corners, builds the stage list, loads stage 0, places
 * the first two blocks and fills the rest. Each update, onMoveBlocks shifts every block, adds the
 * same amount to InGameInfomation.distance, recycles off-screen blocks at the head and appends new
 * ones at the tail. vDistance sums attached block heights; it decides when a crossover block is
 * built and the next stage is loaded.
 */
using UnityEngine;
using sg;

/**
* @Class	E_Stage
* @Date		2016-02-17
* @brief		게임시 적용될 맵
*/
public class E_Stage : Entity , ProtocolPool.IProtocol , IDataInfomation
{
	#region attribute
	/// <summary>
	/// Cached by the inGameInfomation property, which fetches it from GameDataMgr on first access.
	/// </summary>
	private InGameInfomation 	vInGameInfomation;
	
	private E_InGameUI			vInGameUI;
	private E_Unit				vUnit;
	private	Integration.Stage	vCurrentStage;
	private Integration.Stage	vNextStage;
	/// <summary>
	/// Position of vCurrentStage in vStages; a crossover block calls loadStage with this value plus
	/// one.
	/// </summary>
	private ulong				vCurrentStageIndex;
	
	/// <summary>
	/// In the code this is the summed height of attached blocks: each connectTail adds
	/// vBlockDistance, and the total is compared with vNextStage.startDistance.
	/// </summary>
	private float				vDistance;				// 스크린 중앙에서 헤드까지의 거리
	
	private float				vBlockDistance;			// 블록간의 거리
	/// <summary>
	/// Phase in degrees, kept in [0, 180) by onUpdateBlockIntensity.
	/// </summary>
	private float				vBlockIntensityValue;	// 블록 [빛] 값
	
	private float				vItemBlockDistance;		// 아이템블록 간의 거리
	private float				vItemBlockSize;			// 아이템블록 전체 크기
	#endregion
	#region container
	private Vector< Integration.Stage >	vStages = new Vector< Integration.Stage >();		// 스테이지 리스트
	private Vector< E_Block >	vBlocks = new Vector< E_Block >();			// 블록 리스트
	#endregion

	#region container - hot
	/// <summary>
	/// Screen corners set in onParser and stretched half a screen height up and down; isScreenIn
	/// tests blocks against this region.
	/// </summary>
	private Vector3[]			vScreenConner = new Vector3[4];				// 스크린 코너
	#endregion
	#region E_Stage - constructor
	public override void init()
	{
		vType = define.EntityType.stage;
		
		base.init();
		
		
	}
	#endregion
	#region E_Stage - destructor
	public override void destroy ()
	{
		base.destroy ();

	}
	#endregion

	#region override ( E_Entity )
	public override void pushGameData ()
	{
		base.pushGameData ();

		SingletonObject< ProtocolPool >.instance.connect( this );
		this.conectGameData( define.GameDataType.InGameInfomation );
	}
	public override void removeGameData ()
	{
		base.removeGameData ();

		SingletonObject< ProtocolPool >.instance.disconnect( this );
		this.disconectGameData( define.GameDataType.InGameInfomation );

	}
	//! 레이어에 들어온 상태
	public override void enterLayer ()
	{
		base.enterLayer ();
		
		this.onStart();
	}
	//! 레이어가 나간 상태
	public override void outLayer ()
	{
		
		base.outLayer ();
		
		
		
	}	//! 레이어에 의한 이벤트
	//! update
	public override void onUpdateFromLayer ()
	{
		base.onUpdateFromLayer ();
		
		// Blocks move up by worldTime × gMapSpeed each update, then the intensity phase advances.
		this.onMoveBlocks( Vector3.up * global.sFunction.worldTime * global.sValue.gMapSpeed );
		this.onUpdateBlockIntensity();
	}
	//! lateUpdate
	public override void onLateUpdateFromLayer ()
	{
		base.onLateUpdateFromLayer ();

	}
	#endregion
	
	#region E_Stage - static functions
	#endregion
	#region E_Stage - functions
	public InGameInfomation inGameInfomation
	{
		get
		{
			if( null == vInGameInfomation )
			{
				vInGameInfomation = SingletonObject< GameDataMgr >.instance.getGameData< InGameInfomation >( define.GameDataType.InGameInfomation );
			}
			return vInGameInfomation;
		}
	}

	//! 초기화
	public void onStart()
	{

	}
	//! 파서
	/*
	! @brief 
		@param[ _states ]	스테이지 리스트
	*/
	public void onParser( Vector< staticData.stage > _states )
	{
		// 스크린 코너 설정
		Vector3[] vCorners = NGUITools.getWorldCorners( SingletonObject< LayerMgr >.instance.p_WorldCamera );
		for( int iIndex = 0; iIndex < vScreenConner.Length; ++iIndex )
		{
			vScreenConner[ iIndex ] = vCorners[ iIndex ];
		}
		Vector2 vScreenSize = vScreenConner[2] - vScreenConner[0];
		
		// Example: a screen 10 units high spanning y -5 to 5 has its bottom corners (0, 3) moved
		// to -10 and its top corners (1, 2) to 10, so blocks count as visible up to half a screen
		// past either edge.
		vScreenConner[0].y -= Mathf.Abs( vScreenSize.y * 0.5f );
		vScreenConner[3].y -= Mathf.Abs( vScreenSize.y * 0.5f );
		vScreenConner[1].y += Mathf.Abs( vScreenSize.y * 0.5f );
		vScreenConner[2].y += Mathf.Abs( vScreenSize.y * 0.5f );

		// 스테이지 로드
		for( int iStage = 0; iStage < _states.count; ++iStage )
		{
			var vStage = _states.get( iStage );
			// Entries with idx 0 are skipped and never reach vStages.
			if( vStage.idx == 0 ) continue;
			
			Integration.Stage vIntegrationStage = new Integration.Stage();
			vIntegrationStage.load( vStage );
			
			vStages.push( vIntegrationStage );
		}

		// Must come before any connectTail, which reads vCurrentStage.category and vNextStage.
		this.loadStage( 0 );

		// 첫번째 최초의 블럭
		var vBlock = this.connectTail( null , E_GameResourceMgr.gGameResourceMgr.getSprite( "stage_01" , "bg_once" ) , null );
		vBlocks.push( vBlock );
		
		// The first block was built while vBlockDistance was still 0, so this restarts the running
		// distance at 0.
		vDistance = 0;

		// 한번만 사용할 블럭
		vBlock = this.connectTail( vBlock , E_GameResourceMgr.gGameResourceMgr.getSprite( "stage_01" , "bg_loof" ) , E_GameResourceMgr.gGameResourceMgr.getSprite( "stage_01" , "side_once" ) ); // 배경
		// This block's height becomes the step added per block. Example: height 8 gives vDistance
		// 8 and vItemBlockSize 2.
		vBlockDistance = vBlock.rendererBounds.size.y;
		vDistance = vBlockDistance;

		vItemBlockSize = vBlockDistance * 0.25f;
		
		vBlocks.push( vBlock );
		
		// Fills with looping blocks of the current stage category until the last block leaves the
		// widened region.
		this.connectTail();
	}
	//! 종료
	public void onFinish()
	{
	}
	//! 블럭 앞 끝 끊기
	public void disconnectHead()
	{
		// Removes blocks from the front while the first one lies outside the widened region. It
		// stops at the first visible block or at a null entry.
		while( true )
		{
			var vBlock = vBlocks.get( 0 );
			if( null == vBlock )        break;
			if( isScreenIn( vBlock ) )  break;
			
			vBlock.doDeath();
			vBlocks.remove( vBlock );
		}
	}
	//! 블럭 뒤에 붙이기
	public void connectTail()
	{
		// Appends while the last entry is null or still inside the widened region, so the strip
		// always reaches past the region's edge.
		while( true )
		{
			var vBlock = vBlocks.get( vBlocks.count - 1 );
			if( null != vBlock && !isScreenIn( vBlock ) )
				break;
			string vCategory = vCurrentStage.category;
			var vConnectBlock = this.connectTail( vBlock , E_GameResourceMgr.gGameResourceMgr.getSprite( vCategory , "bg_loof" ) , E_GameResourceMgr.gGameResourceMgr.getSprite( vCategory , "side_loof" )  ); // 배경
			vBlocks.push( vConnectBlock );
		}	
	}
	/// <summary>
	/// Both branches pop a pooled block, build either a crossover block or a normal one, register
	/// it with LayerMgr and activate it. They differ only in the parent and the placement.
	/// </summary>
	public E_Block connectTail( E_Block _parent , Sprite _bg , Sprite _side )
	{
		if( null == _parent )
		{
			// Resolution height scaled by getResolusionPerUnits; half of it gives the first
			// block's y.
			float vScreenHeight = global.sValue.gResolutionHeight * global.sFunction.getResolusionPerUnits();
			
			// 붙일 거리
			float vTempDistance = vDistance + vBlockDistance;
			
				var vBlock = E_GameResourceMgr.gGameResourceMgr.pop< E_Block >( "ingame" , "block" );
				vBlock.parentBlock = null;

				if( null!= vNextStage )
				{
					// Example: vDistance 16, vBlockDistance 8 and startDistance 20 lies in [16,
					// 24). This block then blends both stages, and loadStage advances so later
					// blocks use the new category.
					if( vNextStage.startDistance >= vDistance &&  vNextStage.startDistance < vTempDistance  )
					{
						vBlock.onParserCross( vCurrentStage , vNextStage );
						this.loadStage( vCurrentStageIndex + 1 );
					}
					else
					{
						vBlock.onParser( vCurrentStage , _bg , _side );
					}
				}
				else
					vBlock.onParser( vCurrentStage , _bg , _side );
				
				vBlock.p_isLockTransform = false;
				SingletonObject< LayerMgr >.instance.push( vBlock );
				vBlock.gameObject.SetActive( true );
			
			var vBounds = vBlock.rendererBounds;
			Vector3 vWorld = global.sFunction.toVector3( 0 , ( float ) System.Math.Round( vScreenHeight * 0.5f ,2 ));
			vBlock.transform.position = vWorld;
			
			vDistance = vTempDistance;

			return vBlock;
		}
		else
		{
			var vBounds = _parent.rendererBounds;
			// The new block's position is set 0.01 above the parent's lowest bounds y, after its
			// own setup.
			float vTopY = vBounds.min.y;
			
			// 붙일 거리
			float vTempDistance = vDistance + vBlockDistance;
			
			// 블록
				var vBlock = E_GameResourceMgr.gGameResourceMgr.pop< E_Block >( "ingame" , "block" );
				vBlock.parentBlock = _parent;

				if( null!= vNextStage )
				{
					if( vNextStage.startDistance >= vDistance &&  vNextStage.startDistance < vTempDistance  )
					{
						vBlock.onParserCross( vCurrentStage , vNextStage );
						this.loadStage( vCurrentStageIndex + 1 );
					}
					else
					{
						vBlock.onParser( vCurrentStage , _bg , _side );
					}
				}
				else
					vBlock.onParser( vCurrentStage , _bg , _side );

				vBlock.p_isLockTransform = false;
				SingletonObject< LayerMgr >.instance.push( vBlock );
				vBlock.gameObject.SetActive( true );

			var vResultBounds = vBlock.rendererBounds;
			vBlock.transform.position = global.sFunction.toVector3( 0 , vTopY + 0.01f );
			
			vDistance = vTempDistance;

			return vBlock;
		}

	}

	
	//! 블럭 이동
	public void onMoveBlocks( Vector3 _move )
	{

		// Rounded to two decimals, e.g. 0.1234 becomes 0.12, so the distance and the block
		// positions advance by the same value.
		_move.y = ( float )System.Math.Round( _move.y , 2 ); 

		inGameInfomation.distance += _move.y;

		for( int iIndex = 0; iIndex < vBlocks.count; ++iIndex )
		{
			var vBlock = vBlocks.get( iIndex );

			vBlock.transform.position += _move;
			
		}
		// Head trimming before tail filling keeps the list bounded to the widened region after
		// each move.
		this.disconnectHead();
		this.connectTail();
	}

	//! 화면안에있으면 true 화면 밖에 있으면 fals
	private bool isScreenIn( E_Block _block )
	{
		Vector3[] vBoundCorners =_block.rendererConner;

		// True when the block's corner quad overlaps the widened screen quad, as judged by
		// isCollider2D.
		return utillity.sFunction.isCollider2D( vBoundCorners , vScreenConner );

	}
	#region Opimization function
	//! E_InGameUI
	public E_InGameUI ingameUI
	{
		get
		{
			if( null == vInGameUI )
			{
				// Caches the first ingameui entity from LayerMgr; the cast gives null if that
				// entity is not an E_InGameUI.
				Vector< Entity > vUIList = SingletonObject< LayerMgr >.instance.getEntityList( define.EntityType.ingameui );
				vInGameUI = vUIList.get( 0 ) as E_InGameUI;
			}
			return vInGameUI;
		}
	}
	//! E_Unit
	public E_Unit unit
	{
		get
		{
			if( null == vUnit )
			{
				Vector< Entity > vUnitList = SingletonObject< LayerMgr >.instance.getEntityList( define.EntityType.unit );
				vUnit = vUnitList.get( 0 ) as E_Unit;
			}
			return vUnit;
		}
	}
	//! 아이템 블록
	public bool isItemBlock
	{
		get
		{
			if( null == vCurrentStage ) return false;
			
			return false;
		}
	}
	//! 블록 빛 시그널
	public float blockIntensityBlinkValue
	{
		// Uses twice the phase, so it ranges 0.5 to 1.5. Example: phase 45 gives 1.5, phase 90
		// gives 1.0.
		get { return 1 + Mathf.Sin( Mathf.Deg2Rad * vBlockIntensityValue * 2 ) * 0.5f; }
	}
	//! 블록 빛 시그널
	public float blockIntensityValue
	{
		// The phase stays in [0, 180), so the sine is never negative and the result stays between
		// 1 and 1.5, peaking at phase 90.
		get { return 1 + Mathf.Sin( Mathf.Deg2Rad * vBlockIntensityValue ) * 0.5f; }
	}
	//! 블록 빛 시그널
	private void onUpdateBlockIntensity()
	{
		// Advances 720 degrees per second of worldTime; wrapping at 180 completes a cycle every
		// 0.25 seconds.
		vBlockIntensityValue += global.sFunction.worldTime * 720;
		if( vBlockIntensityValue >= 180 ) vBlockIntensityValue -= 180;
	}
	//! 스테이지 로드
	public void loadStage( ulong _stageIndex )
	{
		// An index of vStages.count or more leaves the current and next stage unchanged.
		if( vStages.count > ( int ) _stageIndex )
		{
			vCurrentStageIndex = _stageIndex;
			vCurrentStage = vStages.get( ( int ) vCurrentStageIndex );
			vNextStage = vStages.get( ( int ) vCurrentStageIndex + 1 );
		}
	}
	#endregion
	#endregion
	
	#region E_Stage - IProtocol implements
	public ulong getIdentity()
	{
		return identity;
	}
	
	public void connect()
	{

	}
	
	public void bind( ProtocolPool.IProtocol _me , ProtocolPool.IProtocol _target )
	{

	}
	
	public void unbind()
	{
		
	}
	
	public void unbind( ProtocolPool.IProtocol _me , ProtocolPool.IProtocol _target )
	{
		
	}
	
	public void updateTarget( ProtocolPool.IProtocol _me , ProtocolPool.IProtocol _target )
	{
		
	}
	
	public void disconnect( ProtocolPool.IProtocol _me , ProtocolPool.IProtocol _target )
	{
		
	}
	
	public void disconnect()
	{
		
	}
	#endregion

	#region E_Stage - IDataInfomation implements
	//! 최초 셋팅이 필요 할때 호출
	public void readFromDataInfomation( GameData _GameData )
	{
		
		switch( _GameData.p_DataType )
		{
		case define.GameDataType.InGameInfomation :
			{
			}
			break;
		}
	}
	//! 업데이트
	public void updateFromDataInfomation( GameData _GameData )
	{
		
		switch( _GameData.p_DataType )
		{
		case define.GameDataType.InGameInfomation :
			{
			}
			break;
		}
	}
	#endregion
}
