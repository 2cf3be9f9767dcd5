/*
 * Pause popup: while it is on a layer, world time, UI time and Unity's Time.timeScale are held at
 * 0, and leaving the layer sets all three back to 1. A back press or the exit action removes it
 * from LayerMgr, and onGoNextScene switches to the main scene first. E_InGameUI checks for this
 * entity type so that an app pause does not open a second popup.
 */
using UnityEngine;
using define;
using sg;

//-------------------------------------------------------------------------------
public class E_PausepopUI : Entity
{
	/// <summary>
	/// Filled by SetMainUI with the first mainui entity.
	/// </summary>
	private E_MainUI vMainUI;

	//--------------------------------------------------------------------------------------------
	public UILabel nextLabel;
	public UILabel exitLabel;

	//-------------------------------------------------------------------------------
	public override void init()
	{
		vType = define.EntityType.pausepopui;
		base.init ();
	}//init()

	//-------------------------------------------------------------------------------
	public override void destroy()
	{
		base.destroy ();
	}//destroy()

	//-------------------------------------------------------------------------------
	public override void enterLayer()
	{
		base.enterLayer ();

		@global.sValue.gWorldTime = 0;
		@global.sValue.gUITime = 0;
		// Time.timeScale 0 also stops Unity's own scaled time, not only the game's world and UI
		// clocks.
		Time.timeScale			= 0f;

		nextLabel.text			= @global.sFunction.onLabelLoadText(28);
		exitLabel.text			= @global.sFunction.onLabelLoadText(14);
	}//enterLayer()
	
	//-------------------------------------------------------------------------------
	public override void outLayer()
	{
		base.outLayer ();

		// Restores all three to 1 regardless of their values before the pause.
		@global.sValue.gWorldTime = 1;
		@global.sValue.gUITime = 1;
		Time.timeScale			= 1f;
	}//outLayer()

	//-------------------------------------------------------------------------------
	public override void pushGameData()
	{
		base.pushGameData ();
	}//pushGameData()

	//-------------------------------------------------------------------------------
	public override void removeGameData()
	{
		base.removeGameData ();
	}//removeGameData()

	//-------------------------------------------------------------------------------
	public override void onUpdateFromLayer ()
	{
		base.onUpdateFromLayer ();
	}//onUpdateFromLayer()

	//-------------------------------------------------------------------------------
	public override void onLateUpdateFromLayer ()
	{
		base.onLateUpdateFromLayer ();
	}//onLateUpdateFromLayer()
	
	//-------------------------------------------------------------------------------
	public override bool onBackPressed()
	{
		// A back press closes the popup only while it is active and has a parent.
		if (true == gameObject.activeSelf && 
		    null != gameObject.transform.parent) 
		{
			onPressExit ();
			return true;
		}

		return false;
	}//onBackPressed()
	
	//-------------------------------------------------------------------------------
	private void SetMainUI()
	{
		Vector<Entity> _entityList = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.mainui);
		vMainUI = _entityList.get(0) as E_MainUI;
	}
	
	//-------------------------------------------------------------------------------
	public void onGoNextScene()
	{
		@global.sFunction.setScene(define.SceneType.main);

		SingletonObject<LayerMgr>.instance.remove(this);
	}//onGoNextScene()
	
	//-------------------------------------------------------------------------------
	public void onPressExit()
	{
		SingletonObject<LayerMgr>.instance.remove(this);
	}//onPressExit()

}//E_PausepopUI
