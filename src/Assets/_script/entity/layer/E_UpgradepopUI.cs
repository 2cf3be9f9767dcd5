/*
 * Layer entity for the upgrade popup, tagged upgradepopui on init, with its lifecycle and
 * per-frame hooks passed to Entity. A back press and onPressExit both close it by removing it from
 * the LayerMgr singleton, and onGoNextScene does nothing.
 */
using UnityEngine;

using global;
using sg;
using define;
using staticData;



public class E_UpgradepopUI : Entity 
{

    public E_UpgradepopUI()
    {
    }

    public override void init()
    {
        vType = EntityType.upgradepopui;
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
        // Back is handled only when the popup is active and has a parent transform. In that case
        // it closes and returns true; otherwise it returns false.
        if (true == gameObject.activeSelf)
        {
            if (null != gameObject.transform.parent)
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
}
