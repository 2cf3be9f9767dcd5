/*
 * Fever action for the fever rod code that shows other units one after another on fever animators.
 * onStart fills a pool of four animators and a pool of spine skeletons for every unit resource
 * except key 0 and the fever unit's own resource, then arms a 0.2-second timer. Each timer
 * callback pops a random animator and a random skeleton, then loads and plays the fever animation,
 * plays a sound and re-arms the timer. Once either pop gives null, the callback queues the ing
 * step of the fever's category instead. The timer advances only inside onActionUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using staticData;
using utillity;
using behavior;
using BasicSpine;
using definition;
using define;

namespace behavior
{
[ActionInfomation( _code = xint.SKILL_ACTION_ITEM_FEVER_ROD )]
public class Action20007 : FeverAction
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
	
	private utillity.Timer	vTimer = new utillity.Timer();
	
	/// <summary>
	/// Animators still to be shown; pop takes entries out, so each is used at most once per start.
	/// </summary>
	private sg.Vector<FeverAnimator>		vFeverUnits = new sg.Vector<FeverAnimator>();
	/// <summary>
	/// Skeletons of other units still available to load onto an animator, drawn from in the same
	/// way.
	/// </summary>
	private sg.Vector<BasicSpine.SpineSkeleton>		vSpineSkeletons = new sg.Vector<BasicSpine.SpineSkeleton>();
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	
	public Action20007() : base()
	{
	}
	
	public override void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
	{
		base.onInit(_behavior, _me, _from, _to);
	}
	
	public override void onStart(GameObject _me, GameObject _from, GameObject _to)
	{
		base.onStart(_me, _from, _to);
		
		// Both pools are cleared first, so a restarted action does not keep entries from a
		// previous run.
		vFeverUnits.allRemove();
		vSpineSkeletons.allRemove();
		
		// Index 2 of feverAnimators is left out, so the pool holds indices 0, 1, 3 and 4;
		// feverAnimators needs at least five entries.
		vFeverUnits.push( vFever.feverAnimators[0] );
		vFeverUnits.push( vFever.feverAnimators[1] );
		
		vFeverUnits.push( vFever.feverAnimators[3] );
		vFeverUnits.push( vFever.feverAnimators[4] );
		
		StaticDataInfomation _staticDataInfomation = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
		Dictionary<ulong, staticData.unitResource>.Enumerator _enumerator = _staticDataInfomation.unitResources.enumerator;
		while( _enumerator.MoveNext() )
		{
			KeyValuePair<ulong, staticData.unitResource> unitResource = _enumerator.Current;
			// Skips key 0 and the resource of the fever's own unit, so only other units' skeletons
			// can be drawn.
			if(unitResource.Key == 0 || unitResource.Key == vFever.unit.unit.resourceIdx)
			{
				continue;
			}

			vSpineSkeletons.push(E_GameResourceMgr.gGameResourceMgr.getSpineSkeleton( unitResource.Value.category, unitResource.Value.code ));
		}
		
		// The first unit appears only when this timer fires, not immediately on start.
		vTimer.onStartTimer( 0.2f, onFinishFeverUnit );  
	}
	
	public override void onFinish()
	{
		base.onFinish();		
	}
	
	private	void			onStartFeverUnit()
	{
		// Random.Range with int bounds excludes the upper bound, so the index falls in 0..count-1;
		// with 4 animators left, for example, it is 0 to 3.
		FeverAnimator _feverAnimator = vFeverUnits.pop( UnityEngine.Random.Range(0, vFeverUnits.count) );
		SpineSkeleton _spineSkeleton = vSpineSkeletons.pop( UnityEngine.Random.Range(0, vSpineSkeletons.count) );
		if(null != _feverAnimator && null != _spineSkeleton)
		{
			_feverAnimator.gameObject.SetActive(true);
			_feverAnimator.onLoadSkeletonDataAsset( _spineSkeleton );
			_feverAnimator.pushLoofAniamtion("fever");
			
			_feverAnimator.onPlay("basic","fever");	
			// Re-arming here makes the next unit appear one timer interval later; the chain stops
			// only through the else branch.
			vTimer.onStartTimer( 0.2f, onFinishFeverUnit );  
			
			SingletonObject<SoundMgr>.instance.playEffectFromWorld("InGame_Sand");
	 	}
	 	else
	 	{
	 		// Reached once either pool yields null. The timer is not re-armed, so the reveal ends
	 		// and the ing step is queued.
	 		pushCommand( sFunction.createBehaviorCommand( global::sFunction.toString("doAnimation:{0}:ing", vFever.category) , this ) );
		}
	}
		
	/// <summary>
	/// Timer callback; it only forwards to onStartFeverUnit.
	/// </summary>
	private void			onFinishFeverUnit()
	{
		onStartFeverUnit();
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
		
		// Uses sFunction.uiTime, not the deltaTime passed in, to advance the timer.
		vTimer.updateTimer(global::sFunction.uiTime);
				
		return result;
	}
	
	
	public override bool onActionLateUpdate(GameObject _me, GameObject _target, float deltaTime)
	{
		bool  result = base.onActionLateUpdate(_me, _target, deltaTime);
		
		return result;
	}
}
}
