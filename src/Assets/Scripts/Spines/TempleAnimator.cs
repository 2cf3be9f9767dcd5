/*
 * Spine animation component whose onStart passes straight to roata.BasicSpine unchanged.
 */
using UnityEngine;

using roata;

using Spine.Unity;
using Spine;
using utillity;


public class TempleAnimator : roata.BasicSpine {
	public override void onStart (behavior.IAnimationFuction  _spinefuction) {
		base.onStart (_spinefuction);
	}
}
