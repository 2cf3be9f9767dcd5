/*
 * Defines a base action bound to an E_Effect component and four effect actions built on it, each
 * tagged with an ActionInfomation code. onInit caches the E_Effect from the owning GameObject, and
 * onFinish, doReturn and doDeath each drop that cached reference. The subclasses'
 * onCompleteDelegate handlers read vEffect, so they need to run before any of those three. Two
 * derived actions queue a behavior command naming the next animation step of the effect's
 * category. The other two queue doReturn, one of them first zeroing the shared world time and
 * starting fever on the effect's unit.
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
	/// <summary>
	/// Base for effect actions: the animation callbacks are empty hooks, and the command methods
	/// are simple forwards that subclasses can override.
	/// </summary>
	public class EffectAction : ActionRoot, IAnimationFuction , ICommandAction
	{
		/// <summary>
		/// Cached E_Effect of the GameObject this action runs on; null before onInit, after
		/// onFinish, and after doReturn or doDeath has run once.
		/// </summary>
		protected E_Effect			vEffect ;
		
		////////////////////////////////////////////////////////////////////////////////////////////////////
		
		public EffectAction() : base()
		{
		}

		////////////////////////////////////////////////////////////////////////////////////////////////////
		
		public override void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
		{
			base.onInit(_behavior, _me, _from, _to);
			// Null when the GameObject has no E_Effect; doReturn and doDeath then do nothing.
			vEffect = _me.GetComponent<E_Effect>();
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
			// Clearing the reference here makes a later doReturn or doDeath do nothing for this
			// instance.
			vEffect = null;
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
			// Does nothing when no behavior is attached; otherwise the behavior picks an animation
			// from the category itself.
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

		/// <summary>
		/// Always returns false and ignores its argument in this class.
		/// </summary>
		public virtual bool 			doDamage											( bool _value )
		{
			return false;
		}
		
		/// <summary>
		/// Hands the effect back through E_Effect.doReturn and drops the reference, so repeated
		/// calls forward only once; returns true even when there was nothing to return.
		/// </summary>
		public virtual bool				doReturn											()
		{
			if(null != vEffect)
			{
				vEffect.doReturn();
				vEffect = null;
			}
			
			return true;
		}

		/// <summary>
		/// Like doReturn, but forwards to E_Effect.doDeath and returns false whether or not an
		/// effect was set.
		/// </summary>
		public virtual bool				doDeath											()
		{
			if(null != vEffect)
			{
				vEffect.doDeath();
				vEffect = null;
			}	
				
			return false;
		}
	}

[ActionInfomation( _code = xint.GLOBAL_ACTION_EFFECT_AROUND )]
public class Action30001 : EffectAction
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public Action30001() : base()
	{
	}
	
	public override void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
	{
		base.onInit(_behavior, _me, _from, _to);
	}
	
	public override void onStart(GameObject _me, GameObject _from, GameObject _to)
	{
		base.onStart(_me, _from, _to);
		
		// Zeroes the shared global world time each time this action starts.
		global::sValue.gWorldTime = 0.0f;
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
		// When the animation completes, queues a command string of the form
		// doAnimation:<category>:run, with the category read from vEffect, so vEffect must still
		// be set at this point.
		pushCommand( sFunction.createBehaviorCommand( global::sFunction.toString("doAnimation:{0}:run", vEffect.category) , this ) );
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////

	public override bool onActionUpdate(GameObject _me, GameObject _target, float deltaTime )
	{
		bool  result = base.onActionUpdate( _me, _target, deltaTime );	
			
		return result;
	}
	
	
	public override bool onActionLateUpdate(GameObject _me, GameObject _target, float deltaTime)
	{
		bool  result = base.onActionLateUpdate(_me, _target, deltaTime);
		
		return result;
	}
}
			
//---------------------------------------------------
			
[ActionInfomation( _code = xint.GLOBAL_ACTION_EFFECT_RUN )]
public class Action30002 : EffectAction
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
	
	public Action30002() : base()
	{
	}
	
	public override void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
	{
		base.onInit(_behavior, _me, _from, _to);
	}
	
	public override void onStart(GameObject _me, GameObject _from, GameObject _to)
	{
		base.onStart(_me, _from, _to);
		
		// Same reset of the global world time as Action30001.
		global::sValue.gWorldTime = 0.0f;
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
		// Queues doAnimation:<category>:end on completion, which is the only difference from
		// Action30001's handler.
		pushCommand( sFunction.createBehaviorCommand( global::sFunction.toString("doAnimation:{0}:end", vEffect.category) , this ) );
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////

	public override bool onActionUpdate(GameObject _me, GameObject _target, float deltaTime )
	{
		bool  result = base.onActionUpdate( _me, _target, deltaTime );	
			
		return result;
	}
	
	
	public override bool onActionLateUpdate(GameObject _me, GameObject _target, float deltaTime)
	{
		bool  result = base.onActionLateUpdate(_me, _target, deltaTime);
		
		return result;
	}
}
			
//---------------------------------------------------

[ActionInfomation( _code = xint.GLOBAL_ACTION_EFFECT_EATBULLET )]
public class Action30003 : EffectAction
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
		
	public Action30003() : base()
	{
	}
	
	public override void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
	{
		base.onInit(_behavior, _me, _from, _to);
	}
	
	public override void onStart(GameObject _me, GameObject _from, GameObject _to)
	{
		base.onStart(_me, _from, _to);		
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
		// Order is: zero world time, start fever on the effect's unit, then queue doReturn. The
		// fever call goes through vEffect, so it has to come before anything clears it.
		global::sValue.gWorldTime = 0.0f;
		vEffect.unit.onStartFever();
		pushCommand( sFunction.createBehaviorCommand( "doReturn" , this ) );	
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////

	public override bool onActionUpdate(GameObject _me, GameObject _target, float deltaTime )
	{
		bool  result = base.onActionUpdate( _me, _target, deltaTime );	
			
		return result;
	}
	
	
	public override bool onActionLateUpdate(GameObject _me, GameObject _target, float deltaTime)
	{
		bool  result = base.onActionLateUpdate(_me, _target, deltaTime);
		
		return result;
	}

}

//---------------------------------------------------

[ActionInfomation( _code = xint.GLOBAL_ACTION_EFFECT_EATITEM )]
public class Action30004 : EffectAction
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
		
	public Action30004() : base()
	{
	}
	
	public override void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
	{
		base.onInit(_behavior, _me, _from, _to);
	}
	
	public override void onStart(GameObject _me, GameObject _from, GameObject _to)
	{
		base.onStart(_me, _from, _to);		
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
		// Unlike Action30003, this only queues doReturn, with no world-time reset or fever start.
		pushCommand( sFunction.createBehaviorCommand( "doReturn" , this ) );	
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////

	public override bool onActionUpdate(GameObject _me, GameObject _target, float deltaTime )
	{
		bool  result = base.onActionUpdate( _me, _target, deltaTime );	
			
		return result;
	}
	
	
	public override bool onActionLateUpdate(GameObject _me, GameObject _target, float deltaTime)
	{
		bool  result = base.onActionLateUpdate(_me, _target, deltaTime);
		
		return result;
	}
}
}
