/*
 * A BasicCollider subclass whose onStart and onFinish hooks both do nothing.
 */
using UnityEngine;

public class EffectCollider : BasicCollider
{
    public void onStart()
    {
    }

    public void onFinish()
    {
    }
}
