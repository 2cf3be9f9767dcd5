// Stand-in for the Spine runtime: a blank skeleton in which every animation exists and lasts 1 s
// at time scale 1; setting one starts it, Complete fires at its end (at each loop when looping),
// End when it is replaced. No timeline events.
using UnityEngine;

namespace Spine
{
    public class SkeletonData
    {
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData _data) { }

        /// <summary>
        /// This stub ignores the skin name, whereas Spine's Skeleton.SetSkin throws for a name that
        /// the skeleton data lacks.
        /// </summary>
        public void SetSkin(string _skin) { }
    }

    public class TrackEntry
    {
        public const float Duration = 1f;

        /// <summary>
        /// A name in this stub, whereas Spine's TrackEntry.Animation is an Animation object.
        /// </summary>
        public string Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float TrackTime { get; internal set; }
        public int CompleteCount { get; internal set; }
    }

    public delegate void TrackEntryDelegate(TrackEntry _entry);

    public class AnimationState
    {
        TrackEntry vCurrent;

        public event TrackEntryDelegate Start, End, Complete;

        public AnimationState(SkeletonData _data) { }

        public TrackEntry SetAnimation(int _track, string _animation, bool _loop)
        {
            // This stub keeps one entry whatever _track is, whereas Spine's AnimationState holds
            // an entry for each track index.
            if (vCurrent != null) { End?.Invoke(vCurrent); }
            vCurrent = new TrackEntry { Animation = _animation, Loop = _loop };
            Start?.Invoke(vCurrent);
            return vCurrent;
        }

        public void Update(float _delta)
        {
            TrackEntry kEntry = vCurrent;
            if (kEntry == null || (kEntry.Loop == false && kEntry.CompleteCount > 0)) { return; }
            kEntry.TrackTime += _delta;
            while (kEntry == vCurrent && kEntry.TrackTime >= TrackEntry.Duration * (kEntry.CompleteCount + 1))
            {
                ++kEntry.CompleteCount;
                Complete?.Invoke(kEntry);
                if (kEntry.Loop == false) { break; }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : Object
    {
        SkeletonData vData;

        public SkeletonData GetSkeletonData(bool _quiet) { return vData ??= new SkeletonData(); }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;

        public Skeleton skeleton { get; private set; }
        public AnimationState state { get; private set; }

        public void Awake()
        {
            if (state == null && skeletonDataAsset != null)
            {
                SkeletonData kData = skeletonDataAsset.GetSkeletonData(false);
                onReset(skeletonDataAsset, kData, new Skeleton(kData), new AnimationState(kData));
            }
        }

        public void Update()
        {
            if (state != null) { state.Update(Time.deltaTime * timeScale); }
        }

        // shows the given skeleton and animation state
        public void onReset(SkeletonDataAsset _asset, SkeletonData _data, Skeleton _skeleton, AnimationState _state)
        {
            skeletonDataAsset = _asset;
            skeleton = _skeleton;
            state = _state;
        }
    }
}
