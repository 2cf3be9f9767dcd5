/*
 * Scrolls a sprite material's main texture by adding direction times power times
 * sFunction.deltaTime to a stored offset each LateUpdate, after Awake seeds that offset from the
 * material; both steps do nothing without an assigned renderer.
 */
using UnityEngine;

public class SpriteOffetScroll2D : MonoBehaviour, IUnityBehaviour
{
    [SerializeField]
    UnityEngine.SpriteRenderer vRenderer;
    [SerializeField]
    Vector2 vDirection = Vector2.zero;
    [SerializeField]
    float vPower = 1.0f;
    /// <summary>
    /// Running offset; starts from the material's current value so scrolling continues from it.
    /// </summary>
    Vector2 vOffset = Vector2.zero;

    public void Awake()
    {
        onInit();
    }

    public void OnDestroy()
    {
    }

    public void Start()
    {
    }

    public void Update()
    {
    }

    public void LateUpdate()
    {
        onUpdateMove();
    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }
    public Vector2 p_Direction
    {
        set
        {
            vDirection = value;
        }
        get
        {
            return vDirection;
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
    public void onInit()
    {
        if (null == vRenderer)
            return;
        vOffset = vRenderer.material.GetTextureOffset("_MainTex");
    }

    public void onUpdateMove()
    {
        if (null == vRenderer)
            return;

        // Example: direction (1,0), power 2, deltaTime 0.5 adds (1,0) this frame.
        vOffset += vDirection * vPower * @global.sFunction.deltaTime;
        vRenderer.material.SetTextureOffset("_MainTex", vOffset);
    }
}
