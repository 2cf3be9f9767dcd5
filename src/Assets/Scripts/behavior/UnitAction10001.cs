/*
 * Basic run action for units. Each update drains hit points at a rate scaled by vMoveRate and
 * queues death when hit points drop below zero. It also moves the unit sideways between x = -2 and
 * x = 2, reflecting off each edge. vMoveRate is 0 at start, follows a Signal running from 0 to 90,
 * and is set to 1 when the signal finishes; both drain and movement are multiplied by it.
 */
using UnityEngine;
using staticData;
using utillity;
using behavior;
using BasicSpine;
using definition;
using define;

namespace behavior
{
[ActionInfomation( _code = xint.GLOBAL_ACTION_BASIC_RUN )]
public class Action10001 : UnitAction
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
	private		float		vMoveRate;
	
	/// <summary>
	/// Horizontal limits; crossing one reflects the position back inside and reverses vUnit.dir.
	/// </summary>
	private		float		vLeftMax = -2.0f;
	private		float		vRightMax =  2.0f;
	
	private		utillity.Signal		vSignal = new utillity.Signal();
	
	public Action10001() : base()
	{
	}
	
	public override void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
	{
		base.onInit(_behavior, _me, _from, _to);
	}
	
	public override void onStart(GameObject _me, GameObject _from, GameObject _to)
	{
		base.onStart(_me, _from, _to);
		
		// Reset before the signal restarts, so drain and movement begin scaled by 0.
		vMoveRate = 0.0f;
		onStartMoveRate();
	}
	
	public override void onFinish()
	{
		base.onFinish();
		
	}
	
	private	void	onStartMoveRate()
	{
		// The signal's update and finish callbacks below write vMoveRate.
		vSignal.onStartSignal( 0.0f, 90.0f, onUpdateMoveRate, onFinishMoveRate );
	}
	
	private void	onUpdateMoveRate( float _delta )
	{
		vMoveRate = vSignal.value;
	}
	
	private	void	onFinishMoveRate()
	{
		vMoveRate = 1.0f;
	}
	
	public override void onEvent(string _animation, string _event)
	{
		
	}
	
	public override void onAniamtionStart(string _animation)
	{
		
	}
	
	public override void onAniamtionEnd(string _animation)
	{
		
	}

	public override void onCompleteDelegate(string _animation, int loopCount)
	{			
		
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////

	public override bool onActionUpdate(GameObject _me, GameObject _target, float deltaTime )
	{
		bool  result = base.onActionUpdate( _me, _target, deltaTime );	
		
		// Advanced by deltaTime times 90, on the same scale as the 0-to-90 span given in
		// onStartMoveRate.
		vSignal.updateSignal(deltaTime * 90.0f);

		// No hit point drain while the unit is on its first block.
		if(!vUnit.isFirstBlock)
		{
			vUnit.onPushHpDown(vUnit.hpDecreasePerSec * deltaTime * vMoveRate);
		}

		// Hit points of exactly 0 do not trigger death; the early return of true skips movement
		// for this update.
		if(vUnit.inGameInfomation.hp < 0.0f)
		{
			pushCommand( sFunction.createBehaviorCommand( "doDeath" , this ) );
			return true;	
		}

		Vector3 _position = vUnit.transform.position;
		
		if(null != vUnit.targetBlock)
		{
			// Without a target block the unit does not move, but the edge checks below still run
			// on its current position.
			_position += vUnit.dir * deltaTime * vUnit.moveSpeed * vMoveRate;
		}

		if(vLeftMax > _position.x)
		{
			// Reflection example: x = -2.3 becomes -2 + 0.3 = -1.7, and the direction flips.
			_position.x = vLeftMax + Mathf.Abs(_position.x - vLeftMax);
			vUnit.dir *= -1;
			
			// Death on the left edge happens only when an obstacle is flagged on that side, after
			// the position and direction have already changed.
			if(vUnit.isLeftObstacle)
			{
				pushCommand( sFunction.createBehaviorCommand( "doDeath" , this ) );
				return true;	
			}
		}
		
		if(vRightMax < _position.x)
		{
			// Reflection example: x = 2.4 becomes 2 - 0.4 = 1.6.
			_position.x = vRightMax - Mathf.Abs(_position.x - vRightMax);
			vUnit.dir *= -1;
			
			if(vUnit.isRightObstacle)
			{
				pushCommand( sFunction.createBehaviorCommand( "doDeath" , this ) );
				return true;	
			}
		}

		// While the unit holds a fever item, the computed position is discarded, though a
		// direction flip made above still stays.
		if(null == vUnit.itemFever)
		{
			vUnit.transform.position = _position;
		}
	
		return result;
	}
	
	
	public override bool onActionLateUpdate(GameObject _me, GameObject _target, float deltaTime)
	{
		bool  result = base.onActionLateUpdate(_me, _target, deltaTime);
		
		return result;
	}
}
}
