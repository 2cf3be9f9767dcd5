/*
 * Behavior for a GameObject with an E_Unit. An animation change is refused when any current action
 * locks the requested category or animation. Otherwise it is applied as a skin change on the
 * E_Unit and recorded as the current action. The single-argument overload picks a random animation
 * from the category and then takes the same path.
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
public class UnitBehavior : BehaviorRoot
{
	private E_Unit		vUnit;
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	
	public UnitBehavior() : base()
	{
	}
	
	public override void onStart(GameObject _me, GameObject _from, GameObject _to)
	{
		base.onStart(_me, _from, _to);
		// Cached on start; until then, the two-argument onChangeAniamtion still returns true but
		// changes nothing.
		vUnit = _me.GetComponent<E_Unit>();
	}

	public override void onFinish()
	{
		base.onFinish();
		vUnit = null;
	}
		
	////////////////////////////////////////////////////////////////////////////////////////////////////
	
	public override bool onChangeAniamtion( string _category, string _animation)
	{
		if(vCurrentActions != null)
		{
			for( int i = 0; i < vCurrentActions.count; i++ )
			{
				ActionRoot _action = vCurrentActions.get(i) as ActionRoot;
				if(null != _action)
				{
					// A lock on either the category or the animation from any single action is
					// enough to refuse the change.
					if( _action.isExistLockCategory(_category) )
					{
						return false;	
					}
											
					if ( _action.isExistLockAniamtion(_animation) )
					{
						return false;	
					}		
				}
			}
		}
		
		if( null != vUnit )
		{
			vUnit.onChangeSkin( _category, _animation );
			setCurrentAction( _category, _animation );
		}			
		return true;
	}
	
	public override bool onChangeAniamtion(string _category)
	{
		// A null or empty category, or a category for which getRandomAniamtion yields nothing,
		// returns false without any change.
		if(string.IsNullOrEmpty(_category) )
		{
			return false;	
		}
		
		string _animation = getRandomAniamtion( _category );
		if(string.IsNullOrEmpty(_animation))
		{
			return false;	
		}

		return onChangeAniamtion(_category, _animation);
	}
}
}
