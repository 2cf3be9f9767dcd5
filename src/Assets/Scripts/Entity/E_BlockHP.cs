/*
 * Shows a block's HP as a fill bar and a text label that follow the block. create takes a pooled
 * instance, binds the block and pushes it to the layer manager. Entering the layer fills the
 * display once, and late updates move it to the block's position. doReturn unbinds it and removes
 * it from the layer. Leaving the layer returns it to the pool.
 */
using UnityEngine;
using system = System;

public class E_BlockHP : Entity
{
	//===============================================================
	// Inspector Value
	//===============================================================
	[SerializeField] UISprite vBG;
	[SerializeField] UISprite vProgress;
	[SerializeField] UILabel vText;
	//===============================================================
	// Local Value
	//===============================================================
	private Block vBlock;
	//===============================================================
	// Init
	//===============================================================
	public E_BlockHP() : base() { }

	public override void init()
	{
		// Define
		vType = define.EntityType.blockhp;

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
		onStart();
	}

	public override void outLayer()
	{
		// Super Out Layer
		base.outLayer();

		// Uses the same "ingame"/"blockhp" pool key that create pops from, so the instance can be
		// reused.
		E_GameResourceMgr.gGameResourceMgr.push("ingame", "blockhp", this);
    }

	public override void pushGameData() {
		base.pushGameData();
	}

	public override void removeGameData() {
		base.removeGameData();
	}
    //===============================================================
    // Override
    //===============================================================
    public override void onUpdateFromLayer() {
		base.onUpdateFromLayer();
	}

	public override void onLateUpdateFromLayer() {
		base.onLateUpdateFromLayer();

		if (null != vBlock) {
			Vector3 offset = vBlock.transform.position;
			// A block left of x=0 gets its bar shifted 1.5 units right, so a block at x=-2 puts
			// the bar at x=-0.5.
			if (offset.x < 0f) {
				transform.position = offset + Vector3.right * 1.5f;
			} else {
				transform.position = offset;
			}
		}
		// This runs even when no block is bound.
		zAxisLow(-0.45f);
	}
	//===============================================================
	public void onStart() {
		onUpdateBlock();
	}

	public void onParser(Block _block) {
		vBlock = _block;
	}

	public void onFinish() {
		useLayer = false;
		SingletonObject<LayerMgr>.instance.remove(this);
	}

	/// <summary>
	/// In this class only onStart calls this, so HP changes show only when a caller invokes it
	/// again.
	/// </summary>
	public void onUpdateBlock() {
		if (null != vBlock) {
			vProgress.fillAmount = vBlock.hpProgress;
			vText.text = vBlock.hpText;
		}
	}

	public void doReturn() {
		// Clearing the block first stops later late updates from moving the bar.
		vBlock = null;
		onFinish();
	}
	//===============================================================
	public static E_BlockHP create(Block _block) {
		E_BlockHP result = E_GameResourceMgr.gGameResourceMgr.pop<E_BlockHP>("ingame", "blockhp");
		// When the pool gives back nothing, the setup is skipped and the caller receives null.
		if (null != result) {
			result.onParser(_block);
			result.p_isLockTransform = true;
			SingletonObject<LayerMgr>.instance.push(result);
		}
		return result;
	}
}
