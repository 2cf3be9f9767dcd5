// Stand-in for NGUI's controls (UIButton, UIInput, UIProgressBar, UIGrid, UIScrollView) and the UICamera event camera.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Disabled }

    // a disabled button shows gray
    public void SetState(State _state, bool _immediate)
    {
        // This stub sets gray or white at once and ignores _immediate, whereas NGUI's
        // UIButtonColor tweens to its state colors unless asked for an instant change.
        UIWidget kWidget = GetComponent<UIWidget>();
        if (kWidget != null) { kWidget.color = _state == State.Disabled ? Color.gray : Color.white; }
    }
}

public class UIButton : UIButtonColor { }

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIProgressBar : MonoBehaviour
{
    float vValue = 1f;

    public float value
    {
        get { return vValue; }
        set { vValue = System.Math.Clamp(value, 0f, 1f); }
    }
}

//-------------------------------------------------------------------
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    // active children in a row, in child order
    public void Reposition()
    {
        // This stub lays out a single row along x only, whereas NGUI's UIGrid also uses cellHeight
        // and maxPerLine.
        int kIndex = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform kChild = transform.GetChild(i);
            if (kChild.gameObject.activeSelf == false) { continue; }
            float kZ = kChild.localPosition.z;
            kChild.localPosition = new Vector3(kIndex * cellWidth, 0f, kZ);
            ++kIndex;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public void MoveRelative(Vector3 _relative) { transform.localPosition = transform.localPosition + _relative; }
}

//-------------------------------------------------------------------
public class UICamera : MonoBehaviour
{
    public enum EventType { World_3D, UI_3D, World_2D, UI_2D }

    // the enabled event cameras
    public static BetterList<UICamera> list = new BetterList<UICamera>();

    public EventType eventType = EventType.UI_2D;
    public LayerMask eventReceiverMask = -1;
    public float rangeDistance = -1f;

    Camera vCamera = null;

    public Camera cachedCamera
    {
        get
        {
            if (vCamera == null) { vCamera = GetComponent<Camera>(); }
            return vCamera;
        }
    }

    void Awake() { join(); }

    void OnEnable() { join(); }

    void OnDisable() { list.remove(this); }

    void OnDestroy() { list.remove(this); }

    void join()
    {
        if (list.indexOf(this) < 0) { list.Add(this); }
    }
}
