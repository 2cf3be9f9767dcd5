// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenSprite) and EventDelegate: they run for their duration, then call their finish delegates.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float vFactor = 0f;         // 0 at 'from', 1 at 'to'
    bool vForward = true;

    protected abstract void apply(float _factor);

    void Update()
    {
        // This stub uses Time.deltaTime, so tweens follow the time scale, whereas NGUI's UITweener
        // ignores the time scale by default; each play here also runs once, with no Loop or
        // PingPong style.
        float kStep = duration > 0f ? Time.deltaTime / duration : 1f;
        vFactor = System.Math.Clamp(vFactor + (vForward ? kStep : -kStep), 0f, 1f);
        apply(vFactor);
        if ((vForward && vFactor >= 1f) || (vForward == false && vFactor <= 0f))
        {
            // disabled first, so a finish delegate may play it again
            enabled = false;
            foreach (EventDelegate kDelegate in onFinished.ToArray()) { kDelegate.Execute(); }
        }
    }

    public void ResetToBeginning()
    {
        // This stub always resets to 0, whereas NGUI resets a tween set to play in reverse to 1.
        vFactor = 0f;
        apply(vFactor);
    }

    public void PlayForward()
    {
        vForward = true;
        enabled = true;
    }

    public void PlayReverse()
    {
        vForward = false;
        enabled = true;
    }
}

//-------------------------------------------------------------------
public class TweenPosition : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    protected override void apply(float _factor) { transform.localPosition = from + (to - from) * _factor; }
}

// tweens the color of the object's SpriteRenderer
public class TweenSprite : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void apply(float _factor)
    {
        SpriteRenderer kRenderer = GetComponent<SpriteRenderer>();
        if (kRenderer == null) { return; }
        kRenderer.color = new Color(from.r + (to.r - from.r) * _factor, from.g + (to.g - from.g) * _factor,
                                    from.b + (to.b - from.b) * _factor, from.a + (to.a - from.a) * _factor);
    }
}

//-------------------------------------------------------------------
public class EventDelegate
{
    public class Parameter
    {
        public object obj;
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters = new Parameter[0];

    // one parameter per parameter of the target's method
    public EventDelegate(MonoBehaviour _target, string _methodName)
    {
        target = _target;
        methodName = _methodName;
        MethodInfo kMethod = findMethod(-1);
        int kCount = kMethod != null ? kMethod.GetParameters().Length : 0;
        parameters = new Parameter[kCount];
        for (int i = 0; i < kCount; ++i) { parameters[i] = new Parameter(); }
    }

    // calls the target's method with the parameters' values
    public bool Execute()
    {
        if (target == null) { return false; }
        MethodInfo kMethod = findMethod(parameters.Length);
        if (kMethod == null) { return false; }
        object[] kArgs = new object[parameters.Length];
        for (int i = 0; i < kArgs.Length; ++i) { kArgs[i] = parameters[i].obj; }
        kMethod.Invoke(target, BindingFlags.DoNotWrapExceptions, null, kArgs, null);
        return true;
    }

    // the target's method by name (any access level), with that many parameters unless _count < 0
    MethodInfo findMethod(int _count)
    {
        if (target == null || string.IsNullOrEmpty(methodName)) { return null; }
        for (System.Type kType = target.GetType(); kType != null; kType = kType.BaseType)
        {
            foreach (MethodInfo kMethod in kType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (kMethod.Name == methodName && (_count < 0 || kMethod.GetParameters().Length == _count)) { return kMethod; }
            }
        }
        return null;
    }
}
