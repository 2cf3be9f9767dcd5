/*
 * Scrolls a column of sprites vertically as a recycled chain. A start call must come first. It
 * takes screen corners from the world camera or from the caller, places one sprite as the anchor,
 * and lays the rest end to end until one falls off screen. Each onUpdateMove call then shifts
 * every visible sprite by vPower times vDirection.y times the frame time, retires sprites that
 * leave the screen, and pulls hidden ones onto the chain's end. An optional IMapConnect is told of
 * each hide-to-view and view-to-hide change and can stop a sprite from being hidden. Retired
 * sprites are disabled and have their sprite cleared.
 */
using UnityEngine;

public class SpriteContainVScroll2D : MonoBehaviour
{
    [SerializeField]
    UnityEngine.SpriteRenderer[] vRendererContain;
    [SerializeField]
    float vPower = 0;
    /// <summary>
    /// Set at the end of either onStart; onUpdateMove does nothing until then. It stays false when
    /// vRendererContain is empty.
    /// </summary>
    bool vIsInit = false;
    /// <summary>
    /// Running signed sum of every non-zero per-frame step, exposed through mapMove.
    /// </summary>
    float vMapMove = 0;
    IMapConnect vMapConnect;
    [SerializeField]
    Vector2 vDirection = Vector2.up;
    [SerializeField]
    Vector3 vScreenOffset = Vector3.zero;
    Vector2 vOffset = Vector2.zero;
    /// <summary>
    /// World-space screen rectangle. The screenConner property returns this same array, so writes
    /// through it change what isInScreen tests.
    /// </summary>
    Vector3[] vScreenConner = new Vector3[4];

    /// <summary>
    /// Visible sprites in chain order. For a positive direction new sprites join at the back; for a
    /// negative one they are pushed at index 0.
    /// </summary>
    sg.Vector<SpriteRenderer> vViewContain = new sg.Vector<SpriteRenderer>();
    /// <summary>
    /// Sprites waiting to be placed. A start call fills it with every renderer, and sprites retired
    /// during updates return here.
    /// </summary>
    sg.Vector<SpriteRenderer> vHideContain = new sg.Vector<SpriteRenderer>();
    sg.Vector<SpriteRenderer> vViewDumpContain = new sg.Vector<SpriteRenderer>();
    sg.Vector<SpriteRenderer> vHideDumpContain = new sg.Vector<SpriteRenderer>();

    /// <summary>
    /// Reused corner buffers filled by the ref overload of getWorldConner. onConnectTail overwrites
    /// vSpriteConner, so callers refill it after connecting and before testing visibility.
    /// </summary>
    Vector3[] vSpriteConner = new Vector3[4];
    Vector3[] vTailConner = new Vector3[4];

    public float mapMove
    {
        get
        {
            return vMapMove;
        }
    }
    public Vector2 p_Offset
    {
        set
        {
            vOffset = value;
        }
        get
        {
            return vOffset;
        }
    }
    public Vector3[] screenConner
    {
        get
        {
            return vScreenConner;
        }
    }
    public float p_Power
    {
        set
        {
            vPower = value;
        }
        get
        {
            return vPower;
        }
    }

    public IMapConnect mapConnect
    {
        set
        {
            vMapConnect = value;
        }
        get
        {
            return vMapConnect;
        }
    }

    public void onStart()
    {
        if (null == vRendererContain)
            return;

        // Corners are copied element by element into the existing array rather than replacing it,
        // so references obtained through screenConner stay valid.
        Vector3[] aScreenConner = NGUITools.getWorldCorners(SingletonObject<LayerMgr>.instance.p_WorldCamera);
        for(int i = 0; i < vScreenConner.Length; ++ i)
            vScreenConner[i] = aScreenConner[i];

        Vector3 vPostion = this.transform.position + @global.sFunction.toVector3(vOffset);
        // 初始化位置

        if (vRendererContain.Length == 0)
            return;

        // Every renderer enters the hidden list and is then popped from its front, so array order
        // becomes chain order.
        vHideContain.push(vRendererContain);
        // Only the sign is used here. A positive value appends each new sprite to the back of the
        // view list and lays it below its predecessor; otherwise the sprite goes to index 0 and is
        // laid above.
        float fDeltaMove = vDirection.y;
        SpriteRenderer kSprite = null;

        SpriteRenderer kPrevSprite = vHideContain.frontPop();
        kPrevSprite.transform.position = vPostion;
        kPrevSprite.enabled = true;

        if(null != vMapConnect)
        {
            // A null predecessor tells the listener that this sprite is the anchor.
            vMapConnect.hideToView(null, kPrevSprite, this, fDeltaMove);
        }

        vViewContain.push(kPrevSprite);

        if (null != kPrevSprite)
        {
            kSprite = vHideContain.frontPop();
            while (null != kSprite)
            {
                kSprite.enabled = true;

                if (null != vMapConnect)
                {
                    vMapConnect.hideToView(kPrevSprite, kSprite, this, fDeltaMove);
                }

                onConnectTail(kPrevSprite, kSprite, fDeltaMove);
                
                getWorldConner(kSprite, ref vSpriteConner);
                // Chaining stops at the first sprite that does not overlap the screen; the rest
                // stay hidden.
                if (isInScreen(vSpriteConner))
                {
                    if(fDeltaMove > 0)
                        vViewContain.push(kSprite);
                    else
                        vViewContain.push(0, kSprite);
                }
                else
                {
                    bool bSet = true;
                    if (null != vMapConnect)
                    {
                        // A false result keeps the off-screen sprite in the view list. Otherwise
                        // it is disabled, its sprite is cleared, and it goes back to the hidden
                        // list.
                        bSet = vMapConnect.viewToHide(kPrevSprite, kSprite, this, fDeltaMove);
                    }
                    if (!bSet)
                    {
                        if (fDeltaMove > 0)
                            vViewContain.push(kSprite);
                        else
                            vViewContain.push(0, kSprite);
                        
                    }
                    else
                    {
                        kSprite.enabled = false;
                        kSprite.sprite = null;
                        vHideContain.push(kSprite);
                    }
                    break;
                }
                kPrevSprite = kSprite;
                kSprite = vHideContain.frontPop();
            }
        }

        vIsInit = true;
    }

    /// <summary>
    /// Same sequence as onStart, but the screen corners are supplied by the caller and need at
    /// least four entries. The anchor is aligned to a screen edge by the offset overload of
    /// onConnectTail, not placed at this transform plus vOffset.
    /// </summary>
    public void onStart(Vector3[] _screenConner)
    {
        if (null == vRendererContain)
            return;


        for (int i = 0; i < vScreenConner.Length; ++i)
            vScreenConner[i] = _screenConner[i];

        Vector3 vPostion = this.transform.position + @global.sFunction.toVector3(vOffset);
        // 初始化位置

        if (vRendererContain.Length == 0)
            return;

        vHideContain.push(vRendererContain);
        float fDeltaMove = vDirection.y;
        SpriteRenderer kSprite = null;
        
        SpriteRenderer kPrevSprite = vHideContain.frontPop();
        kPrevSprite.enabled = true;
        if (null != vMapConnect)
        {
            vMapConnect.hideToView(null, kPrevSprite, this, fDeltaMove);
        }

        onConnectTail(kPrevSprite, vOffset, fDeltaMove);

        vViewContain.push(kPrevSprite);

        if (null != kPrevSprite)
        {
            kSprite = vHideContain.frontPop();
            while (null != kSprite)
            {
                kSprite.enabled = true;

                if (null != vMapConnect)
                {
                    vMapConnect.hideToView(kPrevSprite, kSprite, this, fDeltaMove);
                }

                onConnectTail(kPrevSprite, kSprite, fDeltaMove);

                getWorldConner(kSprite, ref vSpriteConner);
                if (isInScreen(vSpriteConner))
                {
                    if (fDeltaMove > 0)
                        vViewContain.push(kSprite);
                    else
                        vViewContain.push(0, kSprite);
                }
                else
                {
                    bool bSet = true;
                    if (null != vMapConnect)
                    {
                        bSet = vMapConnect.viewToHide(kPrevSprite, kSprite, this, fDeltaMove);
                    }
                    if (!bSet)
                    {
                        if (fDeltaMove > 0)
                            vViewContain.push(kSprite);
                        else
                            vViewContain.push(0, kSprite);
                    }
                    else
                    {
                        kSprite.enabled = false;
                        kSprite.sprite = null;
                        vHideContain.push(kSprite);
                    }
                    break;
                }
                kPrevSprite = kSprite;
                kSprite = vHideContain.frontPop();
            }
        }

        vIsInit = true;
    }
    
    /// <summary>
    /// Places _tail directly below _target for a positive move, or directly above it otherwise,
    /// with 0.01 of overlap. The tail is first moved to the target's position, so its bounds center
    /// minus that position gives the tail's own pivot offset. For a positive move with target min y
    /// 5, tail height 4 and a centered pivot: y = 5 - 2 - 0 + 0.01 = 3.01, so the tail spans 1.01
    /// to 5.01.
    /// </summary>
    void onConnectTail(SpriteRenderer _target, SpriteRenderer _tail, float _deltaMove)
    {
        if (null == _target || null == _tail)
            return;

        Vector3 vTargetPostion = _target.transform.position;
        _tail.transform.position = vTargetPostion;
        Vector3 vTailPostion;

        // tail连接
        vTailPostion = vTargetPostion;
        getWorldConner(_target, ref vSpriteConner);
        getWorldConner(_tail, ref vTailConner);
        Vector3[] aTaraget = vSpriteConner;
        Bounds vTailRendererBounds = _tail.bounds;
        Vector3 vTailCheckPointDistance = vTailRendererBounds.center - vTargetPostion;
        float vY = vTailCheckPointDistance.y;
        if (_deltaMove > 0)
        {
            vY = aTaraget[0].y - vTailRendererBounds.size.y * 0.5f - vY;
        }
        else
        {
            vY = aTaraget[2].y + vTailRendererBounds.size.y * 0.5f - vY;
        }

        vTailPostion.y = vY + (_deltaMove > 0 ? 0.01f : -0.01f);
        _tail.transform.position = vTailPostion;
    }

    /// <summary>
    /// Anchors _tail against the screen rectangle. For a positive move its upper edge is set to
    /// vScreenConner[2].y, otherwise its lower edge is set to vScreenConner[0].y; in both cases it
    /// is then lowered by 0.01. Its x and z come from this transform plus _offset.
    /// </summary>
    void onConnectTail(SpriteRenderer _tail, Vector3 _offset, float _deltaMove)
    {
        if (null == _tail)
            return;
        
        Vector3 vTailPostion = this.transform.position + _offset;
        // tail连接
        getWorldConner(_tail, ref vTailConner);

        Bounds vTailRendererBounds = _tail.bounds;
        // The tail is measured where it currently sits, so this is its own pivot-to-center offset.
        Vector3 vTailCheckPointDistance = vTailRendererBounds.center - _tail.transform.position;
        float vY = vTailCheckPointDistance.y;
        if (_deltaMove > 0)
        {
            vY = vScreenConner[2].y - vTailRendererBounds.size.y * 0.5f - vY;
        }
        else
        {
            vY = vScreenConner[0].y + vTailRendererBounds.size.y * 0.5f - vY;
        }

        vTailPostion.y = vY - 0.01f;
        _tail.transform.position = vTailPostion;
    }

    public void onUpdateMove(float _deltaTime)
    {
        if (!vIsInit)
            return;

        if (null == vRendererContain)
            return;

        float fMove = vPower * vDirection.y * _deltaTime;
        // A zero step returns early, leaving vMapMove, visibility and refill untouched; this is
        // the case with the default vPower of 0.
        if(fMove == 0)
        {
            return;
        }

        vMapMove += fMove;

        SpriteRenderer kPrevSprite = null;
        SpriteRenderer kSprite = null;
        if (fMove > 0)
        {
            // Counting ensures each visible sprite is visited once. Each is popped from the front
            // and requeued at the back, and the final pop takes one extra sprite, which is put
            // back at index 0. With [A,B]: A requeued gives [B,A] and B is popped; B requeued
            // gives [A,B] and A is popped, leaving [B]; pushing A at index 0 restores [A,B].
            int nCount = vViewContain.count;
            kSprite = vViewContain.frontPop();
            while (nCount-- > 0)
            {
                // Each visible sprite moves by the step itself and is not re-chained, so the
                // spacing set when it was connected is kept.
                Vector3 vPostion = kSprite.transform.localPosition;
                vPostion.y += fMove;
                kSprite.transform.localPosition = vPostion;

                getWorldConner(kSprite, ref vSpriteConner);
                if (isInScreen(vSpriteConner))
                {
                    vViewContain.push(kSprite);
                }
                else
                {
                    bool bSet = true;
                    if (null != vMapConnect)
                    {
                        // viewToHide receives the sprite visited just before this one, or null for
                        // the first, and may return false to keep this sprite listed.
                        bSet = vMapConnect.viewToHide(kPrevSprite, kSprite, this, fMove);
                    }

                    if(!bSet)
                    {
                        vViewContain.push(kSprite);
                    }
                    else
                    {
                        kSprite.enabled = false;
                        kSprite.sprite = null;
                        vHideContain.push(kSprite);
                    }
                }

                kPrevSprite = kSprite;
                kSprite = vViewContain.frontPop();
            }

            if(null != kSprite)
                vViewContain.push(0, kSprite);
        }
        else
        {
            // Mirror of the positive case: walks from the back with backPop, requeues at index 0,
            // and returns the extra popped sprite to the back.
            int nCount = vViewContain.count;
            kSprite = vViewContain.backPop();
            while (nCount-- > 0)
            {
                Vector3 vPostion = kSprite.transform.localPosition;
                vPostion.y += fMove;
                kSprite.transform.localPosition = vPostion;

                getWorldConner(kSprite, ref vSpriteConner);
                if (isInScreen(vSpriteConner))
                {
                    vViewContain.push(0, kSprite);
                }
                else
                {
                    bool bSet = true;
                    if (null != vMapConnect)
                    {
                        bSet = vMapConnect.viewToHide(kPrevSprite, kSprite, this, fMove);
                    }
                    if(!bSet)
                    {
                        vViewContain.push(0, kSprite);
                    }
                    else
                    {
                        kSprite.enabled = false;
                        kSprite.sprite = null;
                        vHideContain.push(kSprite);
                    }
                }

                kPrevSprite = kSprite;
                kSprite = vViewContain.backPop();
            }

            if(null != kSprite)
                vViewContain.push(kSprite);
        }

        // kPrevSprite now holds the last sprite visited above. It is null only when the view list
        // was empty, in which case no hidden sprite is attached this frame.
        if (null != kPrevSprite)
        {
            kSprite = vHideContain.frontPop();
            while (null != kSprite)
            {
                kSprite.enabled = true;

                bool bSet = true; ;

                if (null != vMapConnect)
                {
                    // Here the result of hideToView matters: false sends the sprite straight to
                    // the view-to-hide check even when it overlaps the screen.
                    bSet = vMapConnect.hideToView(kPrevSprite, kSprite, this, fMove);
                }

                onConnectTail(kPrevSprite, kSprite, fMove);

                getWorldConner(kSprite, ref vSpriteConner);
                if(bSet && isInScreen(vSpriteConner))
                {
                    if (fMove > 0)
                        vViewContain.push(kSprite);
                    else
                        vViewContain.push(0, kSprite);
                }
                else
                {
                    bSet = true;
                    if (null != vMapConnect)
                    {
                        bSet = vMapConnect.viewToHide(kPrevSprite, kSprite, this, fMove);
                    }

                    if (!bSet)
                    {
                        if (fMove > 0)
                            vViewContain.push(kSprite);
                        else
                            vViewContain.push(0, kSprite);
                    }
                    else
                    {
                        kSprite.enabled = false;
                        kSprite.sprite = null;
                        // Unlike the start calls, a sprite retired here is pushed at index 0 of
                        // the hidden list, so the next frame's refill pops it first.
                        vHideContain.push(0, kSprite);
                    }
                    break;
                }
                kPrevSprite = kSprite;
                kSprite = vHideContain.frontPop();
            }
        }
    }
    /// <summary>
    /// Returns the corners in a new array, in the same order the ref overload writes them.
    /// </summary>
    private Vector3[] getWorldConner(UnityEngine.SpriteRenderer _sprite)
    {
        Bounds kBounds = @global.sFunction.getSprite(_sprite);
        Vector3 kMax = kBounds.max;
        Vector3 kMin = kBounds.min;
        kMax.z = Mathf.Lerp(kMin.z, kMax.z, 0.5f);
        kMin.z = kMax.z;
        Vector3[] results = new Vector3[4];
        results[0] = kMin;
        results[1] = new Vector3(kMin.x, kMax.y, kMax.z);
        results[2] = kMax;
        results[3] = new Vector3(kMax.x, kMin.y, kMax.z);
        return results;
    }
    /// <summary>
    /// Writes the sprite's bounds corners into _array at the bounds' middle depth: min, (min x, max
    /// y), max, (max x, min y). _array needs at least four slots.
    /// </summary>
    private void getWorldConner(UnityEngine.SpriteRenderer _sprite, ref Vector3[] _array)
    {
        Bounds kBounds = @global.sFunction.getSprite(_sprite);
        Vector3 kMax = kBounds.max;
        Vector3 kMin = kBounds.min;
        kMax.z = Mathf.Lerp(kMin.z, kMax.z, 0.5f);
        kMin.z = kMax.z;
        _array[0] = kMin;
        _array[1] = new Vector3(kMin.x, kMax.y, kMax.z);
        _array[2] = kMax;
        _array[3] = new Vector3(kMax.x, kMin.y, kMax.z);
    }

    /// <summary>
    /// 顺时针
    /// </summary>
    private bool isInScreen(Vector3[] _rect)
    {
        // Whether the sprite overlaps the screen rectangle is decided entirely by isCollider2D,
        // which receives both corner sets in getWorldConner order.
        return utillity.sFunction.isCollider2D(_rect, vScreenConner);
    }

}
