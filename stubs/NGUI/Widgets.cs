// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UI2DSprite, UIPanel): they keep what they show.
using System;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    float vAlpha = 1f;

    public virtual float alpha
    {
        get { return vAlpha; }
        set { vAlpha = value; }
    }

    // alpha times the nearest rect above, if any
    public float finalAlpha
    {
        get
        {
            Transform kParent = transform.parent;
            UIRect kRect = kParent != null ? NGUITools.FindInParents<UIRect>(kParent.gameObject) : null;
            return kRect != null ? alpha * kRect.finalAlpha : alpha;
        }
    }
}

//-------------------------------------------------------------------
public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth = 0;
    public Func<Vector3, bool> hitCheck = null;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public bool isVisible { get { return isActiveAndEnabled && finalAlpha > 0f; } }

    Material vMaterial = null;

    public Material material
    {
        get
        {
            if (vMaterial == null) { vMaterial = new Material { name = name }; }
            return vMaterial;
        }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UI2DSprite : UIWidget
{
}

//-------------------------------------------------------------------
public class UIPanel : UIRect
{
    // the nearest panel above this one
    public UIPanel parentPanel
    {
        get
        {
            Transform kParent = transform.parent;
            return kParent != null ? NGUITools.FindInParents<UIPanel>(kParent.gameObject) : null;
        }
    }

    // panels do not clip here
    public bool IsVisible(Vector3 _worldPos) { return true; }

    // there are no draw calls to rebuild
    public void RebuildAllDrawCalls() { }
}
