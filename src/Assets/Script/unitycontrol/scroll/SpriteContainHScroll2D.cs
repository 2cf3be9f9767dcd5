/*
 * Scrolls a row of sprites horizontally as a chain: only the lead sprite is moved, and each later
 * sprite is snapped flush against the one before it. onInit must run first. It reads the
 * world-space screen corners, places the first sprite, chains the rest, and sorts them into
 * visible and hidden lists while toggling their GameObjects. Each onUpdateMove call then shifts
 * the lead by vPower times vDirection.x times the frame time, re-chains the sprites and sorts them
 * again.
 */
using System;
using UnityEngine;

public class SpriteContainHScroll2D : MonoBehaviour
{
    [SerializeField]
    UnityEngine.SpriteRenderer[] vRendererContain;
    bool vIsInit = false;
    [SerializeField]
    Vector2 vDirection = Vector2.right;
    [SerializeField]
    Vector3 vScreenOffset = Vector3.zero;
    [SerializeField]
    float vPower = 1.0f;
    Vector2 vOffset = Vector2.zero;
    /// <summary>
    /// World-space screen rectangle, filled by onInit; isInScreen tests sprite overlap against it.
    /// </summary>
    Vector3[] vScreenConner = new Vector3[4];
    
    /// <summary>
    /// Sprites currently on screen, in chain order; onUpdateMove drains it each frame and rebuilds
    /// it from vViewDumpContain.
    /// </summary>
    sg.Vector<SpriteRenderer> vViewContain = new sg.Vector<SpriteRenderer>();
    sg.Vector<SpriteRenderer> vHideContain = new sg.Vector<SpriteRenderer>();
    /// <summary>
    /// Per-frame staging list that collects the sprites found visible during onUpdateMove before
    /// they are appended back to vViewContain.
    /// </summary>
    sg.Vector<SpriteRenderer> vViewDumpContain = new sg.Vector<SpriteRenderer>();
    sg.Vector<SpriteRenderer> vHideDumpContain = new sg.Vector<SpriteRenderer>();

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
    public void onInit()
    {
        if (null == vRendererContain)
            return;

        // Corners come from the layer manager's world camera, so that camera must exist before
        // onInit is called.
        vScreenConner = NGUITools.getWorldCorners(SingletonObject<LayerMgr>.instance.p_WorldCamera);
        
        Vector3 vPostion = Vector3.zero;
        SpriteRenderer kPrevSprite = null;
        // 移动方向
        if (vDirection.x > 0)
        {
            // For rightward motion the lead starts at twice corner 3's x; otherwise it starts at x
            // 0. vScreenOffset is added in both cases, and the result is applied as a local
            // position.
            vPostion.x = vScreenConner[3].x*2;
        }
        for (int i = 0; i < vRendererContain.Length; ++ i)
        {

            SpriteRenderer kSprite = vRendererContain[i];
            // Only the first sprite is positioned directly; every later one is laid against its
            // predecessor.
            if(null == kPrevSprite)
            {
                kSprite.transform.localPosition = vPostion + vScreenOffset;
            }
            else
            {
                onConnectTail(kPrevSprite, kSprite);
            }

            Vector3[] aConner = getWorldConner(kSprite);
            if(isInScreen(aConner))
            {
                kSprite.gameObject.SetActive(true);
                vViewContain.push(kSprite);
            }
            else
            {
                kSprite.gameObject.SetActive(false);
                vHideContain.push(kSprite);
            }
            kPrevSprite = kSprite;
        }

        vIsInit = true;
    }

    /// <summary>
    /// Moves _tail to _target's y and z, then sets its x so it sits beside _target: left of the
    /// target's min x when moving right, right of its max x otherwise. With target min x 10 and
    /// tail width 6 moving right, x becomes 10 - 3 = 7. The edges meet flush only if the tail's
    /// pivot is at its horizontal center.
    /// </summary>
    void onConnectTail(SpriteRenderer _target, SpriteRenderer _tail)
    {
        if (null == _target || null == _tail)
            return;

        Vector3 vTargetPostion = _target.transform.position;
        _tail.transform.position = vTargetPostion;
        Vector3 vTailPostion;
        // tail连接
        vTailPostion = vTargetPostion;
        Vector3[] aTaraget = getWorldConner(_target);
        Vector3[] aTail = getWorldConner(_tail);
        float vX = 0;
        if (vDirection.x > 0)
        {
            vX = aTaraget[0].x - Mathf.Abs(aTail[2].x - aTail[0].x) * 0.5f;
        }
        else
        {
            vX = aTaraget[2].x + Mathf.Abs(aTail[2].x - aTail[0].x) * 0.5f;
        }

        // Rounds to two decimals, so 7.004 is stored as 7.0.
        vTailPostion.x = (float)System.Math.Round(vX, 2);
        _tail.transform.position = vTailPostion;
    }

    public void onUpdateMove(float _deltaTime)
    {
        if (!vIsInit)
            return;

        if (null == vRendererContain)
            return;
        
        // Signed step for this frame; for example vPower 2, direction x 1 and deltaTime 0.5 give 1
        // unit to the right.
        float fMove = vPower * vDirection.x * _deltaTime;

        SpriteRenderer kPrevSprite = null;
        // Both loops stop when frontPop yields null, which happens once the list is empty.
        SpriteRenderer vSpriteRenderer = vViewContain.frontPop();
        while(null != vSpriteRenderer)
        {
            if (null == kPrevSprite)
            {
                Vector3 vPostion = vSpriteRenderer.transform.localPosition;
                vPostion.x += fMove;
                vPostion.x = (float)System.Math.Round(vPostion.x, 2);
                vSpriteRenderer.transform.localPosition = vPostion;
            }
            else
            {
                onConnectTail(kPrevSprite, vSpriteRenderer);
            }

            // 判断是否在显示区域
            Vector3[] aConner = getWorldConner(vSpriteRenderer);
            if (isInScreen(aConner))
            {
                vSpriteRenderer.gameObject.SetActive(true);
                vViewDumpContain.push(vSpriteRenderer);
            }
            else
            {
                vSpriteRenderer.gameObject.SetActive(false);
                vHideContain.push(vSpriteRenderer);
            }

            kPrevSprite = vSpriteRenderer;
            vSpriteRenderer = vViewContain.frontPop();
        }

        // After the visible chain, hidden sprites are attached to its tail one at a time. The
        // first one that lands off screen goes back to the hidden list and ends the loop, so this
        // loop positions at most one off-screen sprite per frame.
        vSpriteRenderer = vHideContain.frontPop();
        while (null != vSpriteRenderer)
        {
            // Reached only when no sprite was visible, so the first hidden sprite becomes the lead
            // and is moved directly.
            if (null == kPrevSprite)
            {
                Vector3 vPostion = vSpriteRenderer.transform.localPosition;
                vPostion.x += fMove;
                vSpriteRenderer.transform.localPosition = vPostion;
            }
            else
            {
                onConnectTail(kPrevSprite, vSpriteRenderer);
            }

            // 判断是否在显示区域
            Vector3[] aConner = getWorldConner(vSpriteRenderer);
            if (isInScreen(aConner))
            {
                vSpriteRenderer.gameObject.SetActive(true);
                vViewDumpContain.push(vSpriteRenderer);
                
            }
            else
            {
                vSpriteRenderer.gameObject.SetActive(false);
                vHideContain.push(vSpriteRenderer);
                break;
            }

            kPrevSprite = vSpriteRenderer;
            vSpriteRenderer = vHideContain.frontPop();
        }

        // The visible sprites gathered this frame become next frame's visible list.
        vViewContain.push(vViewDumpContain);
        vViewDumpContain.allRemove();
    }

    /// <summary>
    /// Returns the sprite's bounds as four corners at the bounds' middle depth: min, (min x, max
    /// y), max, (max x, min y).
    /// </summary>
    private Vector3[] getWorldConner(UnityEngine.SpriteRenderer _sprite)
    {
        Bounds kBounds = @global.sFunction.getSprite(_sprite.gameObject);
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
    /// 顺时针
    /// </summary>
    private bool isInScreen(Vector3[] _rect)
    {
        // Reports overlap if any sprite corner lies inside the screen rectangle or any screen
        // corner lies inside the sprite's rectangle. Both checks use isInRect2D with corners in
        // the order getWorldConner produces.
        for (int i = 0; i < 4; ++i)
        {
            if (utillity.sFunction.isInRect2D(vScreenConner, _rect[i]))
            {
                return true;
            }
        }
        for (int i = 0; i < 4; ++i)
        {
            if (utillity.sFunction.isInRect2D(_rect, vScreenConner[i]))
            {
                return true;
            }
        }

        return false;
    }

}
