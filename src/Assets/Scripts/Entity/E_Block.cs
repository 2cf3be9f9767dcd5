/*
 * Models one segment made of a background, two side sprites and paired left and right columns of
 * Block objects that a unit breaks starting from index 0. One of the onParser variants fills the
 * sprites and blocks. enterLayer then starts the collider and registers the segment with the
 * collider manager. The touch and fever methods break the first visible pair, spawn effects and
 * drop the segment from the collider manager once its last pair goes. onFinish clears the state,
 * outLayer returns the object to the "ingame"/"block" pool, and obstacle queries fall back along a
 * parentBlock chain.
 */
using UnityEngine;
using system = System;
using sgColliderLayer = E_GameColliderMgr;

public class E_Block : Entity, ProtocolPool.IProtocol, sgColliderLayer.ICollider
{
	//===============================================================
	// Global Value
	//===============================================================
	private E_Block vParentBlock;
	/// <summary>
	/// Stage data set by the onParser variants; currentStage reads it, so it is null until one of
	/// them runs and again after onFinish.
	/// </summary>
	private Integration.Stage vCurrentStage;
	/// <summary>
	/// Only set by onParserCross, where it supplies the second half of the block pairs.
	/// </summary>
	private Integration.Stage vNextStage;
	private E_Stage vStage;
	//===============================================================
	// Inspector Value
	//===============================================================
	[SerializeField] BlockCollider vCollider;
	[SerializeField] SpriteRenderer vBG;
	[SerializeField] SpriteRenderer vLeft;
	[SerializeField] SpriteRenderer vRight;
	/// <summary>
	/// Left and right columns are used as pairs by index; the loops run over vLeftBlocks.Length and
	/// index vRightBlocks with it, so the right array must be at least as long.
	/// </summary>
	[SerializeField] Block[] vLeftBlocks = null;
	[SerializeField] Block[] vRightBlocks = null;
	//===============================================================
	// Init
	//===============================================================
	public E_Block() : base() { }

	/// <summary>
	/// vType is assigned before base.init() so the base initialisation already runs with the block
	/// type set.
	/// </summary>
	public override void init()
	{
		// Define
		vType = define.EntityType.block;

		// Super Init
		base.init();

		// Default Setting
		useLayer = false;
	}

	public override void destroy()
	{
		base.destroy();
	}

	public override void enterLayer()
	{
		// Super Enter Layer
		base.enterLayer();
		// onStart runs after base.enterLayer, so the segment registers with the collider manager
		// only once it is in the layer.
		onStart();
	}

	public override void outLayer()
	{
		// Super Out Layer
		base.outLayer();

		// Returns this instance to the "ingame"/"block" pool for reuse.
		E_GameResourceMgr.gGameResourceMgr.push("ingame", "block", this);
    }

	public override void pushGameData() {
		base.pushGameData();

		// Joins the ProtocolPool while game data is attached; removeGameData disconnects it again.
		SingletonObject<ProtocolPool>.instance.connect(this);
	}

	public override void removeGameData() {
		base.removeGameData();
		SingletonObject<ProtocolPool>.instance.disconnect(this);
	}

	public override Bounds rendererBounds {
		get {
			// Without a background renderer the cached vRendererBounds is reset to an empty Bounds
			// (zero center and size) and returned; otherwise the background renderer's world
			// bounds are used directly.
			if (null == vBG) { return vRendererBounds = new Bounds(); }
			return vBG.bounds;
		}
	}
    //===============================================================
    // Override
    //===============================================================
    public override void onUpdateFromLayer() {
		base.onUpdateFromLayer();

		// The segment ticks every left block, then every right block, once per layer update.
		for (int i=0; i < vLeftBlocks.Length; i++) { vLeftBlocks[i].onUpdate(); }
		for (int i=0; i < vRightBlocks.Length; i++) { vRightBlocks[i].onUpdate(); }
	}

	public override void onLateUpdateFromLayer() {
		base.onLateUpdateFromLayer();

		updateSort();
	}
	//===============================================================
	public E_Block parentBlock {
		get { return vParentBlock; }
		set { vParentBlock = value; }
	}

	public staticData.stage currentStage {
		get { return vCurrentStage.stage; }
	}

	public E_Stage stage {
		get {
			if (null == vStage) {
				// Looked up lazily and cached: the first stage entity in the LayerMgr list is
				// taken, so at least one stage must exist when this is first read.
				sg.Vector<Entity> entitys = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.stage);
				vStage = entitys[0] as E_Stage;
			}
			return vStage; 
		}
	}

	public BlockCollider colliders {
		get { return vCollider; }
	}

	public bool isHaveDestroyBlock {
		get {
			// if Left isView
			for (int i = 0; i < vLeftBlocks.Length; i++) {
				// Checks the left column only: true as soon as one left block is still visible,
				// false for an empty array.
				if (vLeftBlocks[i].isView) { return true; }
			}
			// else
			return false;
		}
	}

	public bool isLeftObstacle {
		get {
			bool isFlag = false;
			Block _block = null;
			// Keeps the last hidden block before the first visible one. E.g. isView = [false,
			// false, true] picks index 1, [true, ...] picks nothing, and an all-hidden column
			// picks the last index.
			for (int i = 0; i < vLeftBlocks.Length; i++) {
				if (!vLeftBlocks[i].isView) { _block = vLeftBlocks[i]; }
				else { break; }
			}
			// check
			if (null == _block) {
				// Nothing hidden in front (or an empty column): the parent segment is asked,
				// recursively up the chain, and false is returned when there is no parent.
				if (null != parentBlock) { isFlag = parentBlock.isLeftObstacle; }
			} else {
				isFlag = _block.isObstacle;
			}
			return isFlag; 
		}
	}

	public bool isRightObstacle {
		get {
			bool isFlag = false;
			Block _block = null;
			// Same scan as isLeftObstacle, on the right column.
			for (int i = 0; i < vRightBlocks.Length; i++) {
				if (!vRightBlocks[i].isView) { _block = vRightBlocks[i]; }
				else { break; }
			}
			// check
			if (null == _block) {
				if (null != parentBlock) { isFlag = parentBlock.isRightObstacle; }
			} else {
				isFlag = _block.isObstacle;
			}
			return isFlag; 
		}
	}
	//===============================================================
	public void onStart() {
		sortType = SortType.low;

		if (null != vCollider) {
			vCollider.onStart();
		}

		// Reads vBG.sprite.name, so a background sprite must already be assigned when the segment
		// enters the layer; a segment whose background is "bg_once" is not registered with the
		// collider manager here.
		if (!vBG.sprite.name.Equals("bg_once")) {
			sgColliderLayer.gGameColliderMgr.pushEntity(define.EntityType.block, this);
		}
    }

	/// <summary>
	/// Fills a plain segment; with a null side sprite the child blocks are not parsed at all.
	/// </summary>
	public void onParser(Integration.Stage _currentStage, Sprite _bg, Sprite _side) {
		vCurrentStage = _currentStage;
		string root = vCurrentStage.category;

		vBG.sprite = _bg;

		vLeft.sprite = _side;
		vRight.sprite = _side;

		if (null != _side) { onParserBlocks(); }

		if (null != vCollider) { vCollider.onParser(); }
	}

	/// <summary>
	/// Same as onParser, except the child blocks are always parsed, even when _side is null.
	/// </summary>
	public void onParserLoof(Integration.Stage _currentStage, Sprite _bg, Sprite _side) {
		vCurrentStage = _currentStage;
		string root = vCurrentStage.category;

		vBG.sprite = _bg;

		vLeft.sprite = _side;
		vRight.sprite = _side;

		onParserBlocks();

		// Collider
		if (null != vCollider) { vCollider.onParser(); }
	}

	public void onParserCross(Integration.Stage _currentStage, Integration.Stage _nextStage) {
		vCurrentStage = _currentStage;
		vNextStage = _nextStage;

		string root = vCurrentStage.category;

		// Sprites come from the resource manager under the current stage's category with the fixed
		// cross names, not from the caller.
		vBG.sprite = E_GameResourceMgr.gGameResourceMgr.getSprite(root, "bg_cross");
		vLeft.sprite = E_GameResourceMgr.gGameResourceMgr.getSprite(root, "side_cross"); 
		vRight.sprite = E_GameResourceMgr.gGameResourceMgr.getSprite(root, "side_cross");

		// The overload taking _nextStage splits the pairs between the current and the next stage.
		onParserBlocks(_nextStage);

		// Collider
		if (null != vCollider) { vCollider.onParser(); }
	}

	/// <summary>
	/// Resets everything the parse set up, finishes the collider and every child block, unbinds
	/// from the ProtocolPool and leaves the collider manager.
	/// </summary>
	public void onFinish() {
		vCurrentStage = null;
		vNextStage = null;

		vBG.sprite = null;

		vLeft.sprite = null;
		vRight.sprite = null;

		vParentBlock = null;

		// Collider
		if (null != vCollider) { vCollider.onFinish(); }

		for (int i = 0; i < vLeftBlocks.Length; i++) { vLeftBlocks[i].onFinish(); }
		for (int i = 0; i < vRightBlocks.Length; i++) { vRightBlocks[i].onFinish(); }

		SingletonObject<ProtocolPool>.instance.unbind(this);
		sgColliderLayer.gGameColliderMgr.removeEntity(define.EntityType.block, this);
	}

	public void onParserBlocks() {
		for (int i=0; i < vLeftBlocks.Length; i++) { 
			// Integer Random.Range excludes 100, so the value is 0..99 and the flag is true for
			// 51..99, 49 times in 100; the left block gets the flag and the right block its
			// negation, so exactly one block per pair is flagged.
			bool isFlag = Random.Range(0, 100) > 50;
			staticData.item _item = null;

			vLeftBlocks[i].onParser(vCurrentStage, isFlag, isFlag ? _item : null);
			vRightBlocks[i].onParser(vCurrentStage, !isFlag, !isFlag ? _item : null);

			// Obstacle flags are per column, copied from the stage to every block on that side.
			vLeftBlocks[i].isObstacle = vCurrentStage.isLeftObstacle;
			vRightBlocks[i].isObstacle = vCurrentStage.isRightObstacle;
		}
	}

	public void onParserBlocks(Integration.Stage _nextStage) {
		for (int i=0; i < vLeftBlocks.Length; i++) { 
			bool isFlag = Random.Range(0, 100) > 50;

			// The first half uses the current stage, the rest the next one: with 6 pairs indices
			// 0-2 use the current stage and 3-5 the next; with 5 pairs (5 / 2 = 2) only 0-1 use
			// the current one.
			if (i < vLeftBlocks.Length / 2) {
				staticData.item _item = null;

				vLeftBlocks[i].onParser(vCurrentStage, isFlag, isFlag ? _item : null);
				vRightBlocks[i].onParser(vCurrentStage, !isFlag, !isFlag ? _item : null);

				vLeftBlocks[i].isObstacle = vCurrentStage.isLeftObstacle;
				vRightBlocks[i].isObstacle = vCurrentStage.isRightObstacle;
			} else {
				staticData.item _item = null;

				vLeftBlocks[i].onParser(_nextStage, isFlag, isFlag ? _item : null);
				vRightBlocks[i].onParser(_nextStage, !isFlag, !isFlag ? _item : null);

				vLeftBlocks[i].isObstacle = _nextStage.isLeftObstacle;
				vRightBlocks[i].isObstacle = _nextStage.isRightObstacle;
			}
		}
	}

	public void doDeath() {
		// onFinish runs first, so collider and ProtocolPool links are already gone when the
		// segment is removed from the LayerMgr.
		onFinish();

		useLayer = false;
		SingletonObject<LayerMgr>.instance.remove(this);
	}

	public bool onTouchLeft(E_Unit _unit) {
		Block block = null;
		int idx = -1;
		// Finds the front pair: the first visible left block counting from index 0.
		for (int i=0; i < vLeftBlocks.Length; i++) {
			if (vLeftBlocks[i].isView) {
				idx = i;
				block = vLeftBlocks[i];
				break;
			}
		}

		// Nothing left on this side: the segment leaves the collider manager and the touch still
		// counts as handled.
		if (null == block) {
			sgColliderLayer.gGameColliderMgr.removeEntity(define.EntityType.block, this);
			return true;
		}
		// A front block that is not isOk stops the touch: false is returned and nothing is broken.
		if (!block.isOk) { return false; }

		block.onBreak(_unit);
		block.onFinish();
		// The right partner at the same index is finished too, so pairs disappear together.
		vRightBlocks[idx].onFinish();

		Vector3 offset = _unit.transform.position;
		E_Effect.create(6ul, offset);
		// Once the last pair is broken there is nothing left to hit, so the segment leaves the
		// collider manager.
		if (idx == vLeftBlocks.Length - 1) { 
			sgColliderLayer.gGameColliderMgr.removeEntity(define.EntityType.block, this);
		}
		vCollider.onUpdateCollider();
		return true;
	}

	/// <summary>
	/// Mirror of onTouchLeft: scans the right column for the front block and finishes its left
	/// partner.
	/// </summary>
	public bool onTouchRight(E_Unit _unit) {
		Block block = null;
		int idx = -1;
		for (int i=0; i < vRightBlocks.Length; i++) {
			if (vRightBlocks[i].isView) {
				idx = i;
				block = vRightBlocks[i];
				break;
			}
		}

		if (null == block) {
			sgColliderLayer.gGameColliderMgr.removeEntity(define.EntityType.block, this);
			return true;
		}
		if (!block.isOk) { return false; }

		block.onBreak(_unit);
		block.onFinish();
		vLeftBlocks[idx].onFinish();

		Vector3 offset = _unit.transform.position;
		E_Effect.create(6ul, offset);
		if (idx == vLeftBlocks.Length - 1) { 
			sgColliderLayer.gGameColliderMgr.removeEntity(define.EntityType.block, this);
		}
		vCollider.onUpdateCollider();
		return true;
	}

	/// <summary>
	/// Returns 0 when there is nothing to hit or the pair was cleared, -1 when the chosen block is
	/// not isOk, and 1 when it was hit but is not yet clear; the front index is taken from the
	/// right column.
	/// </summary>
	public int onTouchBreak(E_Unit _unit) {
		Block _left = null;
		Block _right = null;
		int idx = -1;
		for (int i=0; i < vRightBlocks.Length; i++) {
			if (vRightBlocks[i].isView) {
				idx = i;
				break;
			}
		}

		if (idx == -1) { 
			sgColliderLayer.gGameColliderMgr.removeEntity(define.EntityType.block, this);
			return 0; 
		}
		_left = vLeftBlocks[idx];
		_right = vRightBlocks[idx];

		Vector3 offset = _unit.transform.position;

		Block _block = null;
		// The side follows the unit's world x: below 0 picks the left block, 0 or more the right,
		// e.g. x = -1.2 hits left and x = 0 hits right.
		if (offset.x < 0) { _block = _left; }
		else { _block = _right; }

		if (!_block.isOk) { return -1; }

		_block.onBreak(_unit);
		// A hit block that is not yet isClear stays in place with its partner, and no effect is
		// spawned.
		if (!_block.isClear) { return 1; }

		_left.onFinish();
		_right.onFinish();

		E_Effect.create(6ul, offset);
		if (idx == vLeftBlocks.Length - 1) { 
			sgColliderLayer.gGameColliderMgr.removeEntity(define.EntityType.block, this);
		}
		vCollider.onUpdateCollider();
		return 0;
	}

	/// <summary>
	/// Fever clears the front pair on both sides at once: onBreak is skipped for a block that is
	/// not isOk, but both are finished either way, and effects 3 and 6 are spawned at the unit.
	/// </summary>
	public void onFever(E_Unit _unit) {
		Block _left = null;
		Block _right = null;
		int idx = -1;
		for (int i=0; i < vRightBlocks.Length; i++) {
			if (vRightBlocks[i].isView) {
				idx = i;
				_left = vLeftBlocks[i];
				_right = vRightBlocks[i];
				break;
			}
		}

		if (null == _left || null == _right) { 
			sgColliderLayer.gGameColliderMgr.removeEntity(define.EntityType.block, this);
			return; 
		}

		E_Effect.create(3ul, _unit.transform.position);

		Vector3 offset = _unit.transform.position;
		E_Effect.create(6ul, offset);

		if (_left.isOk) { _left.onBreak(_unit); }
		if (_right.isOk) { _right.onBreak(_unit); }

		_left.onFinish();
		_right.onFinish();

		if (idx == vLeftBlocks.Length - 1) { 
			sgColliderLayer.gGameColliderMgr.removeEntity(define.EntityType.block, this);
		}
		vCollider.onUpdateCollider();
	}

	//================================================================
	// ICollider
	//================================================================
	public BasicCollider objectCollider() { return vCollider; }
	public void enterCollider() { }
	public void outCollider() { }

	/// <summary>
	/// Collision callbacks recognise a unit but take no action.
	/// </summary>
	public void enterCollider(Entity _me, Entity _other) {
		define.EntityType _type = _other.p_Type;
		switch(_type) {
		case define.EntityType.unit:
			break;
		}
	}

	public void onCollider(Entity _me, Entity _other) {
		define.EntityType _type = _other.p_Type;
		switch(_type) {
		case define.EntityType.unit:
			break;
		}
	}

	public void outCollider(Entity _me, Entity _other) {
		define.EntityType _type = _other.p_Type;
		switch(_type) {
		case define.EntityType.unit:
			break;
		}
	}

	public void updateCollider(Entity _me, Entity _other) { }
	//================================================================
	// ProtocolPool
	//================================================================
	public ulong getIdentity() { return identity; }
	public void connect() { }
	public void bind(ProtocolPool.IProtocol _me, ProtocolPool.IProtocol _target) { }
	public void unbind() { }
	public void unbind(ProtocolPool.IProtocol _me, ProtocolPool.IProtocol _target) { }
	public void updateTarget(ProtocolPool.IProtocol _me, ProtocolPool.IProtocol _target) { }
	public void disconnect(ProtocolPool.IProtocol _me, ProtocolPool.IProtocol _target) { }
	public void disconnect() { }
}
