using UnityEngine;

public class SpriteContainVScroll2D : MonoBehaviour
{
    [SerializeField]
    UnityEngine.SpriteRenderer[] vRendererContain;
    [SerializeField]
    float vPower = 0;
    bool vIsInit = false;
    float vMapMove = 0;
    IMapConnect vMapConnect;
    [SerializeField]
    Vector2 vDirection = Vector2.up;
    [SerializeField]
    Vector3 vScreenOffset = Vector3.zero;
    Vector2 vOffset = Vector2.zero;
    Vector3[] vScreenConner = new Vector3[4];

    sg.Vector<SpriteRenderer> vViewContain = new sg.Vector<SpriteRenderer>();
    sg.Vector<SpriteRenderer> vHideContain = new sg.Vector<SpriteRenderer>();
    sg.Vector<SpriteRenderer> vViewDumpContain = new sg.Vector<SpriteRenderer>();
    sg.Vector<SpriteRenderer> vHideDumpContain = new sg.Vector<SpriteRenderer>();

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

        Vector3[] aScreenConner = NGUITools.getWorldCorners(SingletonObject<LayerMgr>.instance.p_WorldCamera);
        for(int i = 0; i < vScreenConner.Length; ++ i)
            vScreenConner[i] = aScreenConner[i];

        Vector3 vPostion = this.transform.position + @global.sFunction.toVector3(vOffset);
        // 初始化位置

        if (vRendererContain.Length == 0)
            return;

        vHideContain.push(vRendererContain);
        float fDeltaMove = vDirection.y;
        SpriteRenderer v = null;

        SpriteRenderer _sprite = vHideContain.frontPop();
        _sprite.transform.position = vPostion;
        _sprite.enabled = true;

        if(null != vMapConnect)
        {
            vMapConnect.hideToView(null, _sprite, this, fDeltaMove);
        }

        vViewContain.push(_sprite);

        if (null != _sprite)
        {
            v = vHideContain.frontPop();
            while (null != v)
            {
                v.enabled = true;

                if (null != vMapConnect)
                {
                    vMapConnect.hideToView(_sprite, v, this, fDeltaMove);
                }

                onConnectTail(_sprite, v, fDeltaMove);
                
                getWorldConner(v, ref vSpriteConner);
                if (isInScreen(vSpriteConner))
                {
                    if(fDeltaMove > 0)
                        vViewContain.push(v);
                    else
                        vViewContain.push(0, v);
                }
                else
                {
                    bool bSet = true;
                    if (null != vMapConnect)
                    {
                        bSet = vMapConnect.viewToHide(_sprite, v, this, fDeltaMove);
                    }
                    if (!bSet)
                    {
                        if (fDeltaMove > 0)
                            vViewContain.push(v);
                        else
                            vViewContain.push(0, v);
                        
                    }
                    else
                    {
                        v.enabled = false;
                        v.sprite = null;
                        vHideContain.push(v);
                    }
                    break;
                }
                _sprite = v;
                v = vHideContain.frontPop();
            }
        }

        vIsInit = true;
    }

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
        SpriteRenderer v = null;
        
        SpriteRenderer _sprite = vHideContain.frontPop();
        _sprite.enabled = true;
        if (null != vMapConnect)
        {
            vMapConnect.hideToView(null, _sprite, this, fDeltaMove);
        }

        onConnectTail(_sprite, vOffset, fDeltaMove);

        vViewContain.push(_sprite);

        if (null != _sprite)
        {
            v = vHideContain.frontPop();
            while (null != v)
            {
                v.enabled = true;

                if (null != vMapConnect)
                {
                    vMapConnect.hideToView(_sprite, v, this, fDeltaMove);
                }

                onConnectTail(_sprite, v, fDeltaMove);

                getWorldConner(v, ref vSpriteConner);
                if (isInScreen(vSpriteConner))
                {
                    if (fDeltaMove > 0)
                        vViewContain.push(v);
                    else
                        vViewContain.push(0, v);
                }
                else
                {
                    bool bSet = true;
                    if (null != vMapConnect)
                    {
                        bSet = vMapConnect.viewToHide(_sprite, v, this, fDeltaMove);
                    }
                    if (!bSet)
                    {
                        if (fDeltaMove > 0)
                            vViewContain.push(v);
                        else
                            vViewContain.push(0, v);
                    }
                    else
                    {
                        v.enabled = false;
                        v.sprite = null;
                        vHideContain.push(v);
                    }
                    break;
                }
                _sprite = v;
                v = vHideContain.frontPop();
            }
        }

        vIsInit = true;
    }
    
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
        Vector3[] aTail = vTailConner;
        Bounds vTargetRendererBounds = _target.bounds;
        Bounds vTailRendererBounds = _tail.bounds;
        Vector3 vTargetCheckPointDistance = vTargetRendererBounds.center - vTargetPostion;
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

    void onConnectTail(SpriteRenderer _tail, Vector3 _offset, float _deltaMove)
    {
        if (null == _tail)
            return;
        
        Vector3 vTailPostion = this.transform.position + _offset;
        // tail连接
        getWorldConner(_tail, ref vTailConner);
        Vector3[] aTail = vTailConner;

        Bounds vTailRendererBounds = _tail.bounds;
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
        if(fMove == 0)
        {
            return;
        }

        vMapMove += fMove;

        SpriteRenderer v = null;
        SpriteRenderer _sprite = null;
        if (fMove > 0)
        {
            int nCount = vViewContain.count;
            _sprite = vViewContain.frontPop();
            while (nCount-- > 0)
            {
                Vector3 vPostion = _sprite.transform.localPosition;
                vPostion.y += fMove;
                _sprite.transform.localPosition = vPostion;

                getWorldConner(_sprite, ref vSpriteConner);
                if (isInScreen(vSpriteConner))
                {
                    vViewContain.push(_sprite);
                }
                else
                {
                    bool bSet = true;
                    if (null != vMapConnect)
                    {
                        bSet = vMapConnect.viewToHide(v, _sprite, this, fMove);
                    }

                    if(!bSet)
                    {
                        vViewContain.push(_sprite);
                    }
                    else
                    {
                        _sprite.enabled = false;
                        _sprite.sprite = null;
                        vHideContain.push(_sprite);
                    }
                }

                v = _sprite;
                _sprite = vViewContain.frontPop();
            }

            if(null != _sprite)
                vViewContain.push(0, _sprite);
        }
        else
        {
            int nCount = vViewContain.count;
            _sprite = vViewContain.backPop();
            while (nCount-- > 0)
            {
                Vector3 vPostion = _sprite.transform.localPosition;
                vPostion.y += fMove;
                _sprite.transform.localPosition = vPostion;

                getWorldConner(_sprite, ref vSpriteConner);
                if (isInScreen(vSpriteConner))
                {
                    vViewContain.push(0, _sprite);
                }
                else
                {
                    bool bSet = true;
                    if (null != vMapConnect)
                    {
                        bSet = vMapConnect.viewToHide(v, _sprite, this, fMove);
                    }
                    if(!bSet)
                    {
                        vViewContain.push(0, _sprite);
                    }
                    else
                    {
                        _sprite.enabled = false;
                        _sprite.sprite = null;
                        vHideContain.push(_sprite);
                    }
                }

                v = _sprite;
                _sprite = vViewContain.backPop();
            }

            if(null != _sprite)
                vViewContain.push(_sprite);
        }

        if (null != v)
        {
            _sprite = vHideContain.frontPop();
            while (null != _sprite)
            {
                _sprite.enabled = true;

                bool bSet = true; ;

                if (null != vMapConnect)
                {
                    bSet = vMapConnect.hideToView(v, _sprite, this, fMove);
                }

                onConnectTail(v, _sprite, fMove);

                getWorldConner(_sprite, ref vSpriteConner);
                if(bSet && isInScreen(vSpriteConner))
                {
                    if (fMove > 0)
                        vViewContain.push(_sprite);
                    else
                        vViewContain.push(0, _sprite);
                }
                else
                {
                    bSet = true;
                    if (null != vMapConnect)
                    {
                        bSet = vMapConnect.viewToHide(v, _sprite, this, fMove);
                    }

                    if (!bSet)
                    {
                        if (fMove > 0)
                            vViewContain.push(_sprite);
                        else
                            vViewContain.push(0, _sprite);
                    }
                    else
                    {
                        _sprite.enabled = false;
                        _sprite.sprite = null;
                        vHideContain.push(0, _sprite);
                    }
                    break;
                }
                v = _sprite;
                _sprite = vHideContain.frontPop();
            }
        }
    }
    private Vector3[] getWorldConner(UnityEngine.SpriteRenderer _sprite)
    {
        Bounds _di = @global.sFunction.getSprite(_sprite);
        Vector3 _min = _di.max;
        Vector3 _max = _di.min;
        _min.z = Mathf.Lerp(_max.z, _min.z, 0.5f);
        _max.z = _min.z;
        Vector3[] results = new Vector3[4];
        results[0] = _max;
        results[1] = new Vector3(_max.x, _min.y, _min.z);
        results[2] = _min;
        results[3] = new Vector3(_min.x, _max.y, _min.z);
        return results;
    }
    private void getWorldConner(UnityEngine.SpriteRenderer _sprite, ref Vector3[] _array)
    {
        Bounds _di = @global.sFunction.getSprite(_sprite);
        Vector3 _min = _di.max;
        Vector3 _max = _di.min;
        _min.z = Mathf.Lerp(_max.z, _min.z, 0.5f);
        _max.z = _min.z;
        _array[0] = _max;
        _array[1] = new Vector3(_max.x, _min.y, _min.z);
        _array[2] = _min;
        _array[3] = new Vector3(_min.x, _max.y, _min.z);
    }

    /// <summary>
    /// 顺时针
    /// </summary>
    private bool isInScreen(Vector3[] _rect)
    {
        return utillity.sFunction.isCollider2D(_rect, vScreenConner);
    }

}
