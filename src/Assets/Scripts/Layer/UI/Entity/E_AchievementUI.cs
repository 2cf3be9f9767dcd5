/*
 * Entity for the achievement screen. Apart from tagging itself with the achievementui type, it
 * only adds a way to close. The back key and onPressExit both remove it from LayerMgr and play the
 * close sound, and every other hook passes straight through to Entity.
 */
using UnityEngine; 

public class E_AchievementUI : Entity
{ 
    //-----------------------------------------------------------------------
    // constructor
    //-----------------------------------------------------------------------
	public E_AchievementUI(){ }

    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public override void init ()
    {
         // vType is assigned before base.init, the same order the gallery and character screens
         // use.
         vType = define.EntityType.achievementui;

		 base.init ();
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public override void destroy()
    {
        base.destroy();
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public override void enterLayer()
    {
        base.enterLayer();
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------

    public override void outLayer()
    {
        base.outLayer();
    }
	//-----------------------------------------------------------------------
	//
	//-----------------------------------------------------------------------
	public override void pushGameData ()
	{
		base.pushGameData ();
	}
	
	public override void removeGameData ()
	{
		base.removeGameData ();
	}
	//-----------------------------------------------------------------------
	//
	//-----------------------------------------------------------------------
	public override bool onBackPressed()
    {
		// Back is handled only while the object is active and still parented. Returning true
		// reports the press as consumed; false reports it as not handled.
		if(true == gameObject.activeSelf && null != gameObject.transform.parent)
		{
			onPressExit();
			return true;
		}
		
		return false;
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
	public override void onUpdateFromLayer ()
	{
		base.onUpdateFromLayer ();
	}

	public override void onLateUpdateFromLayer ()
	{
		base.onLateUpdateFromLayer ();
	}

    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void onGoNextScene()
    {
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void onPressExit()
    {
        // The close sound plays after the entity has been removed from LayerMgr.
        SingletonObject<LayerMgr>.instance.remove(this);
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Close");
    }

}
