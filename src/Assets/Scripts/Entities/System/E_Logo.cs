/*
 * Plays the logo animation and then runs the start-up checks before moving to the main scene.
 * enterLayer starts the animator with this entity as its callback target. When the animation
 * reports completion, the entity stops the animator and begins a chain of callbacks: app version
 * check, an optional store-update prompt, an optional game center login prompt, then the main
 * scene. Without network, each step goes straight to the main scene. The vIsFinish flag links the
 * store prompt to OnApplicationFocus, so the app quits when focus returns after the store was
 * opened.
 */
using UnityEngine;
using System;
using behavior;

public class E_Logo : Entity , IAnimationFuction
{
    #region member object value .
    [SerializeField]
    private LogoAnimator                            vanimator = null;
    #endregion

    #region member value .
    /// <summary>
    /// Set only when the user accepts the update prompt, and read when application focus returns.
    /// </summary>
    private bool vIsFinish = false;
    #endregion


    public override void OnApplicationFocus(bool _FocusStatus)
    {
        if (_FocusStatus)
        {
            if (vIsFinish)
            {
                // Once the market has been opened, regaining focus ends the app instead of
                // resuming the logo flow.
                Application.Quit();
            }
        }
    }

    public override void OnApplicationPause(bool _PauseStatus)
    {
       
    }
    
    public override void init()
    {
        base.init();

        vType = define.EntityType.logo;
    }

    public override void pushGameData()
    {
        base.pushGameData();
    }

    public override void removeGameData()
    {
        base.removeGameData();
    }

    public override void enterLayer()
    {
        base.enterLayer();

        onStart();
    }

    public override void outLayer()
    {
        base.outLayer();
    }

    public override void setLayer()
    {
        base.setLayer();
    }

    public void onEvent(string _animation, string _event)
    {
    }

    public void onAniamtionStart(string _animation)
    {
    }

    public void onAniamtionEnd(string _animation)
    {
    }

    public void onCompleteDelegate(string _animation, int loopCount)
    {
        // finish
        onFinish();
    }

    public void onStart()
    {
        vanimator.onStart( this );
        // Applied right after the animator starts; 0.7 shrinks the logo uniformly on all three
        // axes.
        transform.localScale = new Vector3(0.7f,0.7f,0.7f);
    }

    public void onFinish()
    {
        vanimator.onFinish();

        onGoNextScene();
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
        // A null response skips the version comparison and goes to the login prompt, the same as
        // when no update is needed.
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
        if (_value)
        {
            InApp.InAppMgr.requestMarket();
            // On this path neither the login prompt nor the scene change runs; the flag hands
            // control to OnApplicationFocus.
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

        // The main scene is set whichever button was pressed, so declining the login still leaves
        // the logo scene.
        @global.sFunction.setScene(define.SceneType.main);
    }

    public override void onUpdateFromLayer()
    {

    }

    public override void onLateUpdateFromLayer()
    {

    }
}
