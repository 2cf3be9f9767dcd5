/*
 * Rebuilds the SkeletonAnimation from a data asset and loops vAnimation on track 0.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

// Shows a Spine character in the UI, playing its idle animation.
public class TargetRenderer : MonoBehaviour
{
    [SerializeField]
    protected SkeletonAnimation vSkeletonAnimation = null;
    [SerializeField]
    protected string vAnimation = "drill_idle";

    //-------------------------------------------------------------------
    public void onLoadSkeletonDataAsset(SkeletonDataAsset _asset)
    {
        if (null == _asset)
        {
            // A null asset leaves the current skeleton and animation as they are.
            return;
        }
        SkeletonData kData = _asset.GetSkeletonData(false);
        vSkeletonAnimation.onReset(_asset, kData, new Skeleton(kData), new AnimationState(kData));
        // Track 0 is set with loop true, so the animation repeats until something else replaces
        // it.
        vSkeletonAnimation.state.SetAnimation(0, vAnimation, true);
    }
}
