/*
 * Shows a tip panel that freezes the game while open. Entering the layer zeroes world time, UI
 * time and Time.timeScale and fills the labels with localised text. Pressing OK hides the panel,
 * removes it from the LayerMgr and plays a touch sound, and leaving the layer sets all three time
 * values back to 1.
 */
using UnityEngine;
using system = System;

public class E_EvTipUI : Entity
{
	//===============================================================
	// Inspector Value
	//===============================================================
	[SerializeField] UILabel vOkText;
	[SerializeField] UILabel vDesc01Text;
	[SerializeField] UILabel vDesc02Text;
	[SerializeField] UILabel vDesc03Text;
	[SerializeField] UILabel vDesc04Text;
	//===============================================================
	// Init
	//===============================================================
	public E_EvTipUI() : base() { }

	public override void init()
	{
		// Define
		vType = define.EntityType.evtipui;

		// Super Init
		base.init();
	}

	public override void destroy()
	{
		base.destroy();
	}

	public override void enterLayer()
	{
		// Super Enter Layer
		base.enterLayer();

		// Time.timeScale 0 stops Unity's scaled time, so gameplay driven by it freezes while the
		// tip is up.
		@global.sValue.gWorldTime = 0f;
        @global.sValue.gUITime = 0f;
        Time.timeScale = 0f;

        onStart();
	}

	public override void outLayer()
	{
		// Super Out Layer
		base.outLayer();

        // Resets to 1 rather than to the values held before entering.
        @global.sValue.gWorldTime = 1f;
        @global.sValue.gUITime = 1f;
        Time.timeScale = 1f;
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
	}
	//===============================================================
	// Text
	//===============================================================
	public void onStart() {
        // Text ids are not in label order: the third label shows 2013 and the fourth 2012.
        vOkText.text = @global.sFunction.onLabelLoadText(9);
        vDesc01Text.text = @global.sFunction.onLabelLoadText(2010);
        vDesc02Text.text = @global.sFunction.onLabelLoadText(2011);
        vDesc03Text.text = @global.sFunction.onLabelLoadText(2013);
        vDesc04Text.text = @global.sFunction.onLabelLoadText(2012);
    }

	public void onPressOK()
	{
		// The panel is hidden before it is removed from the layer.
		gameObject.SetActive(false);

		SingletonObject<LayerMgr>.instance.remove(this);

		SingletonObject<SoundMgr>.instance.playEffectFromUI("ButtonTouch");
	}
}
