/*
 * Fever action for the feverball ing code: when started, it switches the fever's unit to its
 * basic/fever animation, and on each update it queues the end step once the fever meter has run
 * out.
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
[ActionInfomation( _code = xint.SKILL_ACTION_ITEM_FEVERBALL_ING )]
public class Action20003 : FeverAction
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
	
	public Action20003() : base()
	{
	}
	
	public override void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
	{
		base.onInit(_behavior, _me, _from, _to);
	}
	
	public override void onStart(GameObject _me, GameObject _from, GameObject _to)
	{
		base.onStart(_me, _from, _to);
		
		// Drives the unit's own animation, not the fever object's, to the fever clip in the basic
		// category.
		vFever.unit.onChangeAniamtion("basic","fever");
	}
	
	public override void onFinish()
	{
		base.onFinish();
		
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

		// Tested after the base update on every call. A meter of exactly 0 counts as run out, and
		// the end command is queued on each update for which the meter stays at or below zero.
		if(vFever.inGameInfomation.fever <= 0.0f)
		{
			pushCommand( sFunction.createBehaviorCommand( global::sFunction.toString("doAnimation:{0}:end", vFever.category) , this ) );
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
