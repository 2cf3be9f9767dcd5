/*
 * Layer entity for the title screen. Its init tags it with the titleui entity type, and the
 * lifecycle and update hooks pass straight to Entity. onGoNextScene moves to the main scene
 * through sFunction.setScene.
 */
using UnityEngine;

using global;
using sg;
using define;
using staticData;


public class E_TitleUI : Entity
{

    public E_TitleUI()
    {
    }

    public override void init()
    {
        // Set before base.init() is called, so the type is already assigned during that call.
        vType = EntityType.titleui;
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
        sFunction.setScene(SceneType.main);
    }


}
