/*
 * A pooled entity that drives every TweenSprite on its own GameObject and, when a target is set,
 * follows that target at an offset each frame, with an optional z sort step. onStart sets the
 * target and pushes the entity into LayerMgr, while enterLayer restores the play count, activates
 * the object and plays the tweens forward. Each OnFinished lowers the count and, by tween type,
 * recycles the entity at once, plays the tweens in reverse, or waits for the count to run out.
 * init must run first, since it caches the tweens and the configured count.
 */
using UnityEngine;

public class E_TweenControl : Entity {
    public enum TweenControlType {
        eNone               = 0,
        eDestroy            = 1,
        eOncePingPong       = 2,
        eLoofCount          = 3,
    }
    public enum zSortType {
        eNone,
        eLow,
        eTop,
    }

    [SerializeField]
    protected zSortType vzSortType = zSortType.eNone;

    [SerializeField]
    protected TweenControlType vTweentype = TweenControlType.eNone;
    protected TweenSprite[] vTweenerContain = null;

    [SerializeField]
    protected GameObject vTarget = null;

    [SerializeField]
    protected int vPlayConut = 1;
    /// <summary>
    /// Holds the configured count taken in init, so each reuse of a pooled instance starts again
    /// from the full count.
    /// </summary>
    protected int vPlayConutCopy = 1;

    protected Vector3 vOffset = Vector3.zero;

	public override void Update() {
		base.Update();

        // The position is the target's plus the offset, e.g. target (1,2,0) with offset (0,1,0)
        // puts this at (1,3,0).
        if (null != p_Target ) {
            transform.position = p_Target.transform.position + p_Offset;
        }

		switch (vzSortType)
		{
			case zSortType.eNone: 
				break;
			case zSortType.eTop:
				zAxisTop();
				break;
			case zSortType.eLow:
				zAxisLow();
				break;
		}
	}
    
    public override void init() {
        vType = define.EntityType.tweencontrol;
        pushGameData();
        setLayer();
        switch (vzSortType)
        {
            case zSortType.eNone:
                break;
            case zSortType.eTop:
                zAxisTop();
                break;
            case zSortType.eLow:
                zAxisLow();
                break;
        }
        vPlayConutCopy = vPlayConut;
        // Until this runs, the cached array is null and reset, play and reversePlay do nothing.
        vTweenerContain = GetComponents<TweenSprite>();
    }

    public override void destroy() {
        base.destroy();
    }
    public override void pushGameData() {
        base.pushGameData();
    }
    public override void removeGameData() {
        base.removeGameData();
    }
    public override void enterLayer() {
        base.enterLayer();
        vPlayConut = vPlayConutCopy;
        gameObject.SetActive(true);
        play();
    }
    public override void outLayer() {
        base.outLayer();
    }

    public GameObject p_Target {
        get { return vTarget; }
        set { vTarget = value; }
    }

    public Vector3 p_Offset {
        get { return vOffset; }
        set { vOffset = value; }
    }

    public virtual void onStart(GameObject _Target) {
		p_Target  = _Target;
        onShow();
    }
        
    public override void OnFinished() {
        base.OnFinished();
        // The eNone type only decrements the count and never recycles itself here.
        vPlayConut--;
        switch (vTweentype)
        {
            case TweenControlType.eDestroy:
                recycle();
                break;
            case TweenControlType.eOncePingPong:
                // With a count of 2, the first finish leaves 1 and reverses. The second leaves 0,
                // reverses, then recycles.
                reversePlay();
                if (vPlayConut <= 0)
                {
                    recycle();
                }
                break;
            case TweenControlType.eLoofCount:
                if (vPlayConut <= 0)
                {
                    recycle();
                }
                break;
        }
    }

    public virtual void recycle() {
        // Rewinds the tweens so the next enterLayer plays them from the start.
        reset();
        gameObject.SetActive(false);
        transform.parent = null;
        SingletonObject<LayerMgr>.instance.remove(this);
    }

    protected virtual void onShow() {
        vPlayConut = vPlayConutCopy;
        SingletonObject<LayerMgr>.instance.push(this);
    }

    protected void reset() {
        if (null == vTweenerContain) {
            return;
        }
        foreach (TweenSprite _tween in vTweenerContain) {
            _tween.ResetToBeginning();
        }
    }
    protected void play() {
        if (null == vTweenerContain) {
            return;
        }
        foreach (TweenSprite _tween in vTweenerContain) {
            _tween.PlayForward();
        } 
    }
    protected void reversePlay() {
        if (null == vTweenerContain) {
            return;
        }
        foreach (TweenSprite _tween in vTweenerContain) {
            _tween.PlayReverse();
        } 
    }
}
