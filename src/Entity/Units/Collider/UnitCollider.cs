/*
 * A BasicCollider subclass whose onStart and onFinish hooks both do nothing.
 */
using UnityEngine;
using sg;
using define;

public class UnitCollider : BasicCollider
{
    public void onStart()
    {
    }

    public void onFinish()
    {
    }
}
