/*
 * Builds a Skeleton and an AnimationState from a SkeletonDataAsset and keeps all four for callers.
 * Each load replaces the earlier ones, and the category and code arguments are not used.
 */
using Spine;
using Spine.Unity;

namespace BasicSpine
{
    // One loaded Spine character: its data asset, skeleton data, a skeleton and an animation state.
    public class SpineSkeleton
    {
        private SkeletonDataAsset vSkeletonDataAsset = null;
        private SkeletonData vSkeletonData = null;
        private Skeleton vSkeleton = null;
        private AnimationState vAnimationState = null;

        //-------------------------------------------------------------------
        public void onLoadSpineSkeleton(string _category, string _code, SkeletonDataAsset _asset)
        {
            vSkeletonDataAsset = _asset;
            // A null asset, or one that yields no data, leaves the skeleton and the state null.
            vSkeletonData = _asset != null ? _asset.GetSkeletonData(false) : null;
            vSkeleton = vSkeletonData != null ? new Skeleton(vSkeletonData) : null;
            // Both are made from the same data but are not joined here; applying the state to the
            // skeleton is left to the caller.
            vAnimationState = vSkeletonData != null ? new AnimationState(vSkeletonData) : null;
        }

        public SkeletonDataAsset skeletonDataAsset { get { return vSkeletonDataAsset; } }
        public SkeletonData skeletonData { get { return vSkeletonData; } }
        public Skeleton skeleton { get { return vSkeleton; } }
        public AnimationState animationState { get { return vAnimationState; } }
    }
}
