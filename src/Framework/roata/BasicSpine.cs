/*
 * Wraps a SkeletonAnimation, forwards Spine's Start, End and Complete events to an
 * IAnimationFuction receiver, and plays animations that loop only if they have been registered.
 * hook keeps the handlers on whatever AnimationState the component currently has, and it runs in
 * onStart, after a skeleton reload and before every play. A receiver is needed only to get
 * callbacks, because events that arrive while it is null are ignored.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace roata
{
    // Plays a Spine character and tells its receiver when an animation starts, ends and completes.
    public class BasicSpine : MonoBehaviour
    {
        [SerializeField]
        protected SkeletonAnimation vSkeletonAnimation = null;
        // played by onStart when set
        [SerializeField]
        protected string vStartAniamtion = string.Empty;

        /// <summary>
        /// Set in onStart and cleared in onFinish. Every Spine callback checks it for null.
        /// </summary>
        private behavior.IAnimationFuction vReceiver = null;
        /// <summary>
        /// The AnimationState that currently carries this object's handlers. It is kept so the
        /// handlers can be removed when the state is replaced.
        /// </summary>
        private AnimationState vHookedState = null;
        /// <summary>
        /// Names of the animations that play looped. onPlay looks each name up here.
        /// </summary>
        private sg.Vector<string> vLoofAniamtions = new sg.Vector<string>();

        //-------------------------------------------------------------------
        public virtual void onStart(behavior.IAnimationFuction _spinefuction)
        {
            vReceiver = _spinefuction;
            // The hook runs before the first play so that the receiver also gets the Start event
            // of the start animation.
            hook();
            if (string.IsNullOrEmpty(vStartAniamtion) == false)
            {
                onPlay(vStartAniamtion);
            }
        }

        //-------------------------------------------------------------------
        public virtual void onFinish()
        {
            // The handlers stay attached. Later Spine events reach the callbacks but are dropped
            // because the receiver is null.
            vReceiver = null;
        }

        //-------------------------------------------------------------------
        // shows the character with an animation state of its own
        public void onLoadSkeletonDataAsset(global::BasicSpine.SpineSkeleton _spineSkeleton)
        {
            if (null == _spineSkeleton || null == _spineSkeleton.skeletonData)
            {
                return;
            }
            SkeletonData kData = _spineSkeleton.skeletonData;
            // A new AnimationState is built here, so the old one loses its handlers on the next
            // line.
            vSkeletonAnimation.onReset(_spineSkeleton.skeletonDataAsset, kData, new Skeleton(kData), new AnimationState(kData));
            hook();
        }

        //-------------------------------------------------------------------
        public void pushLoofAniamtion(string _animation)
        {
            // A name is added only once, so pushing it again has no effect.
            if (vLoofAniamtions.vContainPtr.Contains(_animation) == false)
            {
                vLoofAniamtions.push(_animation);
            }
        }

        //-------------------------------------------------------------------
        public void onPlay(string _animation)
        {
            // The hook runs on every play, so a state that was swapped elsewhere still reports to
            // the receiver.
            hook();
            if (null != vHookedState)
            {
                // An animation loops only if pushLoofAniamtion registered it before this call.
                // Otherwise it plays once on track 0.
                vHookedState.SetAnimation(0, _animation, vLoofAniamtions.vContainPtr.Contains(_animation));
            }
        }

        //-------------------------------------------------------------------
        public void onPlay(string _skin, string _animation)
        {
            // The skin is set first, so the animation starts with the new skin.
            setSkin(_skin);
            onPlay(_animation);
        }

        //-------------------------------------------------------------------
        public void setSkin(string _skin)
        {
            if (null != vSkeletonAnimation.skeleton)
            {
                vSkeletonAnimation.skeleton.SetSkin(_skin);
            }
        }

        //-------------------------------------------------------------------
        public void setTimeScale(float _scale)
        {
            vSkeletonAnimation.timeScale = _scale;
        }

        //-------------------------------------------------------------------
        // listens to the animation state the character now has
        private void hook()
        {
            AnimationState kState = vSkeletonAnimation.state;
            // The same state returns early, so repeated calls never add a second set of handlers.
            if (kState == vHookedState)
            {
                return;
            }
            if (null != vHookedState)
            {
                // Detaching from the old state stops it from calling back after it has been
                // replaced.
                vHookedState.Start -= onSpineStart;
                vHookedState.End -= onSpineEnd;
                vHookedState.Complete -= onSpineComplete;
            }
            vHookedState = kState;
            if (null != vHookedState)
            {
                vHookedState.Start += onSpineStart;
                vHookedState.End += onSpineEnd;
                vHookedState.Complete += onSpineComplete;
            }
        }

        //-------------------------------------------------------------------
        private void onSpineStart(TrackEntry _entry)
        {
            if (null != vReceiver) { vReceiver.onAniamtionStart(_entry.Animation); }
        }

        //-------------------------------------------------------------------
        private void onSpineEnd(TrackEntry _entry)
        {
            if (null != vReceiver) { vReceiver.onAniamtionEnd(_entry.Animation); }
        }

        //-------------------------------------------------------------------
        private void onSpineComplete(TrackEntry _entry)
        {
            // CompleteCount tells the receiver how many times this track entry has completed. For
            // a looping animation that is its loop count so far.
            if (null != vReceiver) { vReceiver.onCompleteDelegate(_entry.Animation, _entry.CompleteCount); }
        }
    }
}
