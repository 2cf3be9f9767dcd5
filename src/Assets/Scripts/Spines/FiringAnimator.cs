/*
 * Spine animation component whose onStart passes straight to roata.BasicSpine unchanged.
 */
using UnityEngine;

using roata;

using Spine.Unity;
using Spine;
using utillity;


public class FiringAnimator : roata.BasicSpine {
	public override void onStart (behavior.IAnimationFuction  _spinefuction) {
		base.onStart (_spinefuction);
	}
}
