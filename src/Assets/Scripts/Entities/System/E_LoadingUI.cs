/*
 * Drives a looping loading indicator. Once the entity enters its layer, a timer calls
 * LoadingStart. Each tick shows the next sprite frame and the next dotted label, then re-arms the
 * timer for another 1.0 interval. The timer only advances when onUpdateFromLayer passes it the
 * world time, so ticks happen only while the layer is updating. Both counters are reset on entry
 * and on exit.
 */
using UnityEngine;

public class E_LoadingUI : Entity
{
    #region object member value .
    [SerializeField]
    private UISprite                                vLodingSpirte = null;
    [SerializeField]
    private UILabel                                 vLodingLabel = null;
    /// <summary>
    /// Next dot count to show, cycling from 0 to 3. Both onStart and onFinish reset it.
    /// </summary>
    private int                                     vLoingLabelValue = 0;
    #endregion
    #region member value .
    private utillity.Timer                          vLoadingStartTimer = new utillity.Timer();
    /// <summary>
    /// Next sprite frame number, cycling from 1 to 7. It starts at 1, so the first frame shown is
    /// loading_01.
    /// </summary>
    private int                                     vLoingSpriteValue = 1;

    #endregion

    public override void init()
    {
        base.init();

        vType = define.EntityType.lodingui;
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

        onFinish();
    }
    
    public override void setLayer()
    {
        base.setLayer();
    }
    
    public void onStart()
    {
        vLoingSpriteValue = 1;
        vLoingLabelValue = 0;
        // The timer is armed here and re-armed in LoadingStart, which makes each tick schedule the
        // next.
        vLoadingStartTimer.onStartTimer(1.0f, LoadingStart);
    }

    public void onFinish()
    {
        vLoingSpriteValue = 1;
        vLoingLabelValue = 0;
    }

    public override void OnEnable()
    {
    }
    
    public override void OnDisable()
    {
    }
    
    private void LoadingStart()
    {
        doLoadingSprite(vLoingSpriteValue);
        doLoadingLabel(vLoingLabelValue);
        // Re-arming after every tick keeps the indicator looping; without this call the animation
        // would stop after one step.
        vLoadingStartTimer.onStartTimer(1.0f, LoadingStart);
    }
    
    private void doLoadingSprite(int _SpriteValue)
    {
        int tmpSpriteValue = _SpriteValue;
        
        vLodingSpirte.spriteName = @global.sFunction.toString("loading_0{0}",tmpSpriteValue);
        
        // Frames 1 to 6 advance the counter, and after frame 7 is shown it wraps to 1. The
        // sequence is 01, 02 … 07, then 01 again.
        if (tmpSpriteValue < 7)
        {
            vLoingSpriteValue++;
        }
        else
        {
            vLoingSpriteValue = 1;
        }
    }

    private void doLoadingLabel(int _LabelValue)
    {
        int tmpLabelValue = _LabelValue;

        switch( tmpLabelValue )
        {
            case 0 : vLodingLabel.text = "LOADING"; break;
            case 1 : vLodingLabel.text = "LOADING."; break;
            case 2 : vLodingLabel.text = "LOADING.."; break;
            case 3 : vLodingLabel.text = "LOADING..."; break;
        }

        // The counter wraps from 3 back to 0, so the label shows LOADING, LOADING., LOADING..,
        // LOADING... and then plain LOADING again.
        if( tmpLabelValue < 3 )
        {
            vLoingLabelValue++;
        }
        else
        {
            vLoingLabelValue = 0;
        }
    }

    public override void onUpdateFromLayer()
    {
        vLoadingStartTimer.updateTimer(@global.sFunction.worldTime);
    }

    public override void onLateUpdateFromLayer()
    {
       
    }
}
