/*
 * Plays one short pooled animation at a world position. create pops an instance from the
 * "effect"/"effect" pool, and onParser loads the effect data, skeleton and collider and queues the
 * behaviour action for the chosen index. create then pushes it into the LayerMgr, and enterLayer
 * calls onStart, which places it and starts the first animation. Each frame the behaviour is
 * updated and animator callbacks are forwarded to it; doReturn resets scale and time scale and
 * removes the entity, and outLayer puts it back into the pool.
 */
using Extends;
using UnityEngine;
using behavior;
using system = System;

public class E_Effect : Entity, IAnimation, IAnimationFuction
{
	//===============================================================
	// Global Value
	//===============================================================
	private InGameInfomation vInGameInfomation;
	//===============================================================
	// Inspector Value
	//===============================================================
	[SerializeField] EffectAnimator vAnimator;
	[SerializeField] EffectCollider vCollider;
	//===============================================================
	// Local Value
	//===============================================================
	behavior.EffectBehavior vBehavior;
	E_InGameUI vInGameUI;
	E_Unit vUnit;
	E_Stage vStage;
	//===============================================================
	private string vCategory = string.Empty;
	private string vCode = string.Empty;
	/// <summary>
	/// Spawn position; its z also serves as the sort offset in onLateUpdateFromLayer.
	/// </summary>
	private Vector3 vOffset = Vector3.zero;

	/// <summary>
	/// Effect data loaded by index in onParser; supplies the category, code and skin used below.
	/// </summary>
	Extends.Effect vEffect = new Extends.Effect();
	//===============================================================
	// Init
	//===============================================================
	public E_Effect() : base() { }

	public override void init()
	{
		// Define
		vType = define.EntityType.effect;

		// Super Init
		base.init();

		// Default Setting
		useLayer = false;
	}

	public override void pushGameData() {
		base.pushGameData();
	}

	public override void removeGameData() {
		base.removeGameData();
	}

	public override void enterLayer()
	{
		// Super Enter Layer
		base.enterLayer();
		onStart();
	}

	public override void outLayer()
	{
		// Super Out Layer
		base.outLayer();

		// Returns the instance to the same pool that create pops from.
		E_GameResourceMgr.gGameResourceMgr.push("effect", "effect", this);
	}
    //===============================================================
	public override void setLayer() {
		base.setLayer();
	}
    //===============================================================
    public InGameInfomation inGameInfomation {
        get {
            // Fetched once from GameDataMgr on first read and cached.
            if (vInGameInfomation == null) { vInGameInfomation = SingletonObject<GameDataMgr>.instance.getGameData<InGameInfomation>(define.GameDataType.InGameInfomation); }
            return vInGameInfomation;
        }
    }

    public EffectAnimator animator {
        get { return vAnimator; }
    }

    public EffectCollider collider {
        get { return vCollider; }
    }

    public E_InGameUI ingameUI {
        get {
            if (null == vInGameUI) {
                // Each cached lookup takes the first entity of its type from the LayerMgr, so one
                // must exist when the property is first read.
                sg.Vector<Entity> entitys = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.ingameui);
                vInGameUI = entitys[0] as E_InGameUI;
            }
            return vInGameUI;
        }
    }

    public E_Unit unit {
        get {
            if (null == vUnit) {
                sg.Vector<Entity> entitys = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.unit);
                vUnit = entitys[0] as E_Unit;
            }
            return vUnit; 
        }
    }

    public string category {
        get { return vCategory; }
    }

    public string code {
        get { return vCode; }
    }
    //===============================================================
    private void onStart(){
        // The position stored by onParser is applied here, so the object moves only once it enters
        // the layer.
        transform.position = vOffset;

		// Animator
		if (null != vAnimator) { vAnimator.onStart(this); }

		// Collider
		if (null != vCollider) { vCollider.onStart(); }

		// Behavior
		if (vBehavior != null) { vBehavior.onStart(gameObject, gameObject, null); }

		// Starts the animation chosen in onParser; it plays only if the behaviour accepts it.
		onChangeAniamtion(vCategory, vCode);
		sortType = SortType.top;
	}

	private void onFinish() {
        // Undoes the time scale and scale changes made for effect indices 2 and 6 so a reused
        // instance starts from defaults.
        animator.setTimeScale(1f);
        animator.transform.localScale = Vector3.one;

        transform.localScale = Vector3.one;

		// Animator
		if (null != vAnimator) { vAnimator.onFinish(); }

		// Collider
		if (null != vCollider) { vCollider.onFinish(); }

		// Behavior
		if (vBehavior != null) { vBehavior.onFinish(); }

		vOffset = Vector3.zero;

		useLayer = false;
		SingletonObject<LayerMgr>.instance.remove(this);
	}
    //===============================================================
	public void onParser(ulong _effectIdx, Vector3 _offset) {
		// Loading comes first because the skeleton lookup below uses the loaded category and code.
		vEffect.load(_effectIdx);
		vOffset = _offset;

		if (null != vAnimator) { vAnimator.onLoadSkeletonDataAsset(E_GameResourceMgr.gGameResourceMgr.getSpineSkeleton(vEffect.category, vEffect.code)); }
		if (null != vCollider) { vCollider.setCollider(@global.sFunction.toVector2(0f, 0.5f), Vector2.one); }

		if (vBehavior == null) { vBehavior = SingletonObject<ClassObjectPool>.instance.pop<behavior.EffectBehavior>(); }

		// The range check runs before the subtraction, so index 0 never wraps to a huge unsigned
		// value; for indices outside 1..6 no action is queued and vCategory and vCode keep their
		// previous values.
		if (1ul <= _effectIdx && _effectIdx <= 6ul) {
			// Cases are the index minus one: index 1 queues action 30003, every other index queues
			// 30004, and all play animation "end" on the effect's skin.
			switch(_effectIdx - 1ul) {
			case 0:
				vBehavior.pushAction(vEffect.skin, "end", behavior.sFunction.createAction(30003ul));
				vCategory = vEffect.skin;
				vCode = "end";
				break;
			case 1:
				vBehavior.pushAction(vEffect.skin, "end", behavior.sFunction.createAction(30004ul));
				vCategory = vEffect.skin;
				vCode = "end";
				// Index 2 also plays a coin sound and runs its animation at double speed.
				SingletonObject<SoundMgr>.instance.playEffectFromWorld("InGame_Coin");
                animator.setTimeScale(2f);
                animator.transform.localScale = Vector3.one * 1f;
				break;
			case 2:
				vBehavior.pushAction(vEffect.skin, "end", behavior.sFunction.createAction(30004ul));
				vCategory = vEffect.skin;
				vCode = "end";
				break;
			case 3:
				vBehavior.pushAction(vEffect.skin, "end", behavior.sFunction.createAction(30004ul));
				vCategory = vEffect.skin;
				vCode = "end";
				break;
			case 4:
				vBehavior.pushAction(vEffect.skin, "end", behavior.sFunction.createAction(30004ul));
				vCategory = vEffect.skin;
				vCode = "end";
				break;
			case 5:
				vBehavior.pushAction(vEffect.skin, "end", behavior.sFunction.createAction(30004ul));
				vCategory = vEffect.skin;
				vCode = "end";

				// Index 6, the one blocks spawn on breaks, is drawn at three quarters size.
				transform.localScale = Vector3.one * 0.75f;
				break;
			}
		}
	}

	/// <summary>
	/// Ends the effect through onFinish; doDamage and doDeath do nothing for effects.
	/// </summary>
	public void doReturn() {
		onFinish();
	}

	public void doDamage(float _value, E_Unit _from) {
	}

	public void doDeath() {
	}
	//===============================================================
	public E_Stage stage {
		get {
			if (null == vStage) {
				sg.Vector<Entity> entitys = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.stage);
				vStage = entitys[0] as E_Stage;
			}
			return vStage; 
		}
	}

	public override void onUpdateFromLayer() {
		if (vBehavior != null) { vBehavior.onBehaviourUpdate(gameObject, gameObject, @global.sFunction.worldTime); }
	}

	public override void onLateUpdateFromLayer() {
		if (vBehavior != null) { vBehavior.onBehaviourLateUpdate(gameObject, gameObject, @global.sFunction.worldTime); }
		// The z of the spawn offset is passed as the sort offset: 0 from the two-argument create,
		// the caller's value from the three-argument one.
		updateSort(vOffset.z);
	}

	/// <summary>
	/// The behaviour decides: without a behaviour, or when it rejects the change, nothing plays.
	/// </summary>
	public void onChangeAniamtion(string _category, string _animation){
		bool isFlag = false;
		if (vBehavior != null) { isFlag = vBehavior.onChangeAniamtion(_category, _animation); }
		if (isFlag && null != vAnimator) { vAnimator.onPlay(_category, _animation); }
	}

	/// <summary>
	/// Plays directly on the animator, bypassing the behaviour.
	/// </summary>
	public void onChangeAniamtion(string _animation){
		if (null != vAnimator) { vAnimator.onPlay(_animation); }
	}

	public void onChangeSkin(string _skin) {
		if (null != vAnimator) { vAnimator.setSkin(_skin); }
	}

	public void onChangeSkin(string _skin, string _animation) {
		if (null != vAnimator) {
			vAnimator.onPlay(_skin, _animation);
		}
	}

	/// <summary>
	/// Animator notifications are forwarded unchanged to the behaviour when one exists.
	/// </summary>
	public void onEvent(string _animation, string _event) {
		if (null != vBehavior) { vBehavior.onEvent(_animation, _event); }
	}

	public void onAniamtionStart(string _animation) {
		if (null != vBehavior) { vBehavior.onAniamtionStart(_animation); }
	}

	public void onAniamtionEnd(string _animation) {
		if (null != vBehavior) { vBehavior.onAniamtionEnd(_animation); }
	}

    public void onCompleteDelegate(string _animation, int loopCount) {
        if (null != vBehavior) { vBehavior.onCompleteDelegate(_animation, loopCount); }
    }
    //===============================================================
    // Collider
    //===============================================================
    public BasicCollider objectCollider() { return vCollider; }
	public void enterCollider() { }
	public void outCollider() { }

	/// <summary>
	/// Collision callbacks recognise a block but take no action.
	/// </summary>
	public void enterCollider(Entity _me, Entity _other) {
		define.EntityType _type = _other.p_Type;
		switch(_type) {
		case define.EntityType.block:
			break;
		}
	}

	public void onCollider(Entity _me, Entity _other) {
		define.EntityType _type = _other.p_Type;
		switch(_type) {
		case define.EntityType.block:
			break;
		}
	}

	public void outCollider(Entity _me, Entity _other) {
		define.EntityType _type = _other.p_Type;
		switch(_type) {
		case define.EntityType.block:
			break;
		}
	}
	//===============================================================
	public override void Dispose()
	{
		// The behaviour is finished, disposed and dropped, so a later onParser pops a fresh one.
		if (vBehavior != null) { 
			vBehavior.onFinish();
			vBehavior.Dispose();
			vBehavior = null;
		}
	}
	//===============================================================
	public static E_Effect create(ulong _effectIdx, Vector3 _offset) {
		// An empty pool yields null, in which case create returns null without parsing or pushing,
		// so callers must allow for null.
		E_Effect result = E_GameResourceMgr.gGameResourceMgr.pop<E_Effect>("effect", "effect");
		if (null != result) {
			// z is forced to 0 so the effect sorts with no extra offset.
			_offset.z = 0f;
			result.onParser(_effectIdx, _offset);
			SingletonObject<LayerMgr>.instance.push(result);
		}
		return result;
	}

	public static E_Effect create(ulong _effectIdx, Vector3 _offset, float _zOffset) {
		E_Effect result = E_GameResourceMgr.gGameResourceMgr.pop<E_Effect>("effect", "effect");
		if (null != result) {
			// Same as above, but the caller's z becomes both the position depth and the sort
			// offset.
			_offset.z = _zOffset;
			result.onParser(_effectIdx, _offset);
			SingletonObject<LayerMgr>.instance.push(result);
		}
		return result;
	}
}
