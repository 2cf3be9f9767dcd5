/*
 * Gallery menu that opens the resource, achievement or option screen and then closes itself. Each
 * go-method loads the target prefab through AssetsMgr and then removes this entity from LayerMgr,
 * so the new screen exists before the gallery leaves. The back key and onPressExit only remove the
 * entity and play no sound.
 */
using UnityEngine; 

public class E_GarlleryUI : Entity
{ 
    //-----------------------------------------------------------------------
    // constructor
    //-----------------------------------------------------------------------
	public E_GarlleryUI(){ }

    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public override void init ()
    {
         // vType is assigned before base.init, as on the achievement screen.
         vType = define.EntityType.galleryui;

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
		// Back closes the gallery only while it is active and parented; true means the press was
		// consumed.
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
        // Removal alone, with no close sound, unlike the achievement and character screens.
        SingletonObject<LayerMgr>.instance.remove(this);
    }
	//-----------------------------------------------------------------------
	//
	//-----------------------------------------------------------------------
	public void onGoRersource()
	{
		// The resource screen is loaded before the gallery is removed.
		SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject> (string.Empty, "resourceui", "resourceui", false);
		SingletonObject<LayerMgr>.instance.remove(this);
	}
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void onGoAchievement()
    {
        // Opens the achievement screen, the same prefab bundle whose slots E_AchievementScroll
        // loads.
        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "achievementui", "achievementui", false);
        SingletonObject<LayerMgr>.instance.remove(this);
    }

	public void onGoOption()
	{
		// The option screen replaces the gallery in the same load-then-remove order.
		SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject> (string.Empty, "optionui", "optionui", false);
		SingletonObject<LayerMgr>.instance.remove(this);
	}
}
