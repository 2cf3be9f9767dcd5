/*
 * Caches the object's E_Effect between onStart and onFinish and gates animation changes: a change
 * is refused when any current ActionRoot locks the category or the animation, and otherwise the
 * effect's skin is switched and the action is recorded.
 */
using UnityEngine;

using roata;
using utillity;


namespace behavior {
	public class EffectBehavior : BehaviorRoot {
		private E_Effect vEffect = null;

		public override void onStart (GameObject _me, GameObject _from, GameObject _to) {
			base.onStart (_me, _from, _to);
			vEffect = _me.GetComponent<E_Effect>();
		}

		public override void onFinish () {
			base.onFinish ();
			vEffect = null;
		}
		
		public override bool onChangeAniamtion (string _category, string _animation) {
			if (vCurrentActions != null) {
				for (int i = 0; i < vCurrentActions.count; ++i) {
					var kAction = vCurrentActions.get (i) as ActionRoot;
					if (kAction != null) {
						if (kAction.isExistLockCategory (_category)) {
							return false;
						}
						if (kAction.isExistLockAniamtion (_animation)) {
							return false;
						}
					}
				}
				
			}
			// When onStart found no E_Effect, nothing is applied, but true is still returned.
			if (null != vEffect) {
				vEffect.onChangeSkin (_category, _animation);
				setCurrentAction( _category, _animation );
			}

			return true;
		}
		public override bool onChangeAniamtion (string _category) {
			if( string.IsNullOrEmpty( _category ) ) {
				return false;
			}
			// A random animation is picked for the category, and an empty result refuses the
			// change before any lock checks run.
			string kAnimation = getRandomAniamtion( _category );
			if( string.IsNullOrEmpty( kAnimation ) ) {
				return false;
			}
			return onChangeAniamtion( _category, kAnimation );
		}
	}
}
