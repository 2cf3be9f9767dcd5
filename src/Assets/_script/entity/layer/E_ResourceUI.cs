/*
 * Layer entity for the resource UI. Its init tags it with the resourceui entity type, and the
 * other lifecycle and per-frame hooks pass straight to Entity. A back press or onPressExit closes
 * it by removing it from the LayerMgr singleton, and onGoOption loads the optionui prefab before
 * removing it.
 */
using UnityEngine;

using global;
using sg;
using define;
using staticData;

public class E_ResourceUI : Entity
{
	public E_ResourceUI()
    {
    }

    public override void init()
    {
        vType = EntityType.resourceui;
        base.init();
    }

    public override void destroy()
    {
        base.destroy();
    }

    public override void enterLayer()
    {
        base.enterLayer();
    }

    public override void outLayer()
    {
        base.outLayer();
    }

    public override void pushGameData()
    {
        base.pushGameData();
    }

    public override void removeGameData()
    {
        base.removeGameData();
    }

    public override bool onBackPressed()
    {
        // Back is consumed only while the object is active and has a parent transform. Otherwise
        // false is returned and the press is left unhandled here.
        if(true == gameObject.activeSelf)
        {
            if(null != gameObject.transform.parent)
            {
                onPressExit();
                return true;
            }
        }

        return false;
    }

    public override void onUpdateFromLayer()
    {
        base.onUpdateFromLayer();
    }

    public override void onLateUpdateFromLayer()
    {
        base.onLateUpdateFromLayer();
    }

    public void onGoNextScene()
    {
    }

    public void onPressExit()
    {
        SingletonObject<LayerMgr>.instance.remove(this);
    }

    public void onGoOption()
    {
		// The option prefab is requested first, then this layer is removed.
		SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "optionui", "optionui");
        SingletonObject<LayerMgr>.instance.remove(this);
    }
}
