/*
 * Runs the same start-up sequence as the logo entity, but without an animator. Calling
 * onGoNextScene starts an app version check, which may lead to an update prompt, then a game
 * center login prompt, and finally a switch to the main scene. Each prompt is a yes/no box whose
 * answer arrives as a callback, so the steps move forward through chained callbacks rather than
 * return values. A missing network at the version step or the login step goes directly to the main
 * scene.
 */
using UnityEngine;
using System;
using behavior;

public class E_LogoUI : Entity
{
    #region member value
    private bool vIsFinish = false;
    #endregion

    public override void init()
    {
        vType = define.EntityType.logoui;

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
        onRequestAppversion();
    }

    public void onPressTimeBar()
    {

    }

    public void onPressTouch()
    {

    }

    private void onRequestAppversion()
    {
        if (@global.sFunction.isAvailableNetwork)
        {
            InApp.InAppMgr.requestAppVersion(onReciveAppversion);
        }
        else
        {
            @global.sFunction.setScene(define.SceneType.main);
        }
    }

    private void onReciveAppversion(NativeDefine.AppVersionInfoResponeInfo _value)
    {
        // A null response counts as no update needed and moves on to the login prompt.
        if (null != _value)
        {
            if (@global.sFunction.isUpdateVersion(_value.vAppVersion, _value.vStoreAppVersion))
            {
                E_YesOrNoBox.create(@global.sFunction.toString(@global.sFunction.onLabelLoadText(42), _value.vStoreAppVersion), onRecive);
            }
            else
            {
                onRequestGameCenterLogin();
            }
        }
        else
        {
            onRequestGameCenterLogin();
        }
    }

    private void onRecive(Boolean _value)
    {
        // Accepting opens the store and sets vIsFinish; the login prompt and scene change are not
        // reached on this path.
        if (_value)
        {
            InApp.InAppMgr.requestMarket();
            vIsFinish = true;
        }
        else
        {
            onRequestGameCenterLogin();
        }
    }

    private void onRequestGameCenterLogin()
    {
        if (!@global.sFunction.isAvailableNetwork)
        {
            @global.sFunction.setScene(define.SceneType.main);
            return;
        }

        E_YesOrNoBox.create(@global.sFunction.toString(@global.sFunction.onLabelLoadText(30)), onReciveGameCenterLogin);
    }

    private void onReciveGameCenterLogin(Boolean _value)
    {
        if( _value )
        {
            GameCenter.GameCenter.requestLogin();
        }

        // Runs for both answers, so declining the login still reaches the main scene.
        @global.sFunction.setScene(define.SceneType.main);
    }
}
