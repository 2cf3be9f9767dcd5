/*
 * Base action for objects with an E_Unit component, with the same structure as the effect and
 * fever bases. onInit caches the E_Unit, the animation callbacks are empty hooks, and animation
 * requests go through the attached behavior. doReturn forwards to E_Unit once and clears the
 * cache, while doDeath forwards but keeps the reference.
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
 	public class UnitAction : ActionRoot, IAnimationFuction , ICommandAction
	{
		/// <summary>
		/// Cached in onInit and cleared by onFinish and doReturn. doDeath leaves it set, so a
		/// second doDeath forwards to E_Unit again.
		/// </summary>
		protected E_Unit		vUnit;
		
		////////////////////////////////////////////////////////////////////////////////////////////////////
		
		public UnitAction() : base()
		{
		}

		////////////////////////////////////////////////////////////////////////////////////////////////////
		
		public override void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
		{
			base.onInit(_behavior, _me, _from, _to);
			vUnit = _me.GetComponent<E_Unit>();
		}
		
		public override void onStart(GameObject _me, GameObject _from, GameObject _to)
		{
			base.onStart(_me, _from, _to);		
		}
		
		public override void onStop()
		{
			base.onStop();		
		}
		
		public override void onFinish()
		{
			base.onFinish();
			vUnit = null;
		}
				
		public virtual void onEvent(string _animation, string _event)
		{
			
		}
		
		public virtual void onAniamtionStart(string _animation)
		{
			
		}
		
		public virtual void onAniamtionEnd(string _animation)
		{
			
		}

		public virtual void onCompleteDelegate(string _animation, int loopCount)
		{			
			
		}

		////////////////////////////////////////////////////////////////////////////////////////////////////

		public override bool onActionUpdate(GameObject _me, GameObject _target, float deltaTime )
		{
			return base.onActionUpdate( _me, _target, deltaTime );
		}
		
		public override bool onActionLateUpdate(GameObject _me, GameObject _target, float deltaTime)
		{
			return base.onActionLateUpdate(_me, _target, deltaTime);
		}

		////////////////////////////////////////////////////////////////////////////////////////////////////
		
		public virtual void 			doRandomAniamtion									( string _category )
		{
			// Silently ignored when no behavior is attached.
			if(null != vBehavior)
			{
				vBehavior.onChangeAniamtion( _category );
			}
		}

		public virtual void 			doAniamtion											( string _category, string _animation )
		{
			if(null != vBehavior)
			{
				vBehavior.onChangeAniamtion( _category, _animation );
			}
		}
		
		public virtual void			 	doLoadResource										( string _resources )
		{
		}

		public virtual bool 			doDamage											( bool _value )
		{
			return false;
		}
		
		/// <summary>
		/// Returns true whether or not a unit was set.
		/// </summary>
		public virtual bool				doReturn											()
		{
			if(null != vUnit)
			{
				vUnit.doReturn();
				vUnit = null;
			}
			
			return true;
		}

		/// <summary>
		/// Returns false in every case.
		/// </summary>
		public virtual bool				doDeath											()
		{
			if(null != vUnit)
			{
				vUnit.doDeath();
			}	
				
			return false;
		}
	}
}
