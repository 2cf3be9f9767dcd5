/*
 * A BasicCollider subclass whose onStart and onFinish hooks both do nothing.
 */
using UnityEngine;

public class FeverCollider : BasicCollider
{
    public void onStart()
    {
    }

    public void onFinish()
    {
    }
}
