/*
 * Builds a box collider around the visible renderers of its blocks. onParser collects every
 * Renderer in each Block's hierarchy, skipping objects named "obstacle". It then sizes the
 * collider and keeps the result as the first bound. onUpdateCollider can be run again to resize
 * the collider as renderers turn on or off, and onFinish empties the collected list.
 */
using UnityEngine;
using System;

using utillity;
using define;
using Integration;

using sg;

public class BlockCollider : BasicCollider
{
    [SerializeField]
    private Block[] vBlocks = null;

	private Vector<Renderer> vRenderers = new Vector<Renderer> ();
	private Bounds vFirstBound = new Bounds ();

    public override Bounds boxCollider
    {
        get
        {
            return vCollider2D;
        }
    }

    public void onStart()
    {
		onUpdateCollider ();
    }

    public void onParser()
    {
		vRenderers .allRemove ();

		for ( int i=0;i<vBlocks .Length ;i ++ )
		{
			Block block = vBlocks [i];
			allLoadMonoBehavior (block .transform , vRenderers);
		}

		onUpdateCollider ();

		vFirstBound = vCollider2D;
    }

    public void onFinish()
    {
		vRenderers .allRemove ();
    }

	public void onUpdateCollider()
	{
		if ( vRenderers .count ==0 )
		{
			vCollider2D = new Bounds();
		}

		bool isFirst = false;
		vCollider2D = new Bounds();
		// A renderer counts only if its own object is active and it is enabled; the first one
		// seeds the bounds and later ones are merged with Encapsulate.
		for ( int i=0;i<vRenderers .count ;i ++ )
		{
			Renderer each = vRenderers .get (i);
			if ( each .gameObject .activeSelf == false )
			{
				continue;
			}
			if ( each .enabled == false )
			{
				continue;
			}
			
			if ( isFirst == false )
			{
				vCollider2D = each .bounds;
				isFirst = true;
			}
			else
			{
				vCollider2D .Encapsulate (each .bounds);
			}
		}

		// The center moves to x 0, and y becomes half the height minus the first bound's height: a
		// height of 6 with a first height of 2 gives 1. Inside onParser, the first bound is still
		// the previous one, which is zero-sized on the first call.
		vCollider2D .center = global.sFunction .toVector3 (0f , vCollider2D .size .y * 0.5f - vFirstBound .size .y );

		addBoxCollider ();
	}

    public void loadMonoBehavior<T>(Transform _trans, Vector<T> _contain)
        where T : UnityEngine.Component
    {
        if (null == _trans)
        {
            return;
        }

        T component = _trans.GetComponent<T>();
        if (null != component)
        {
            _contain.push(component);
        }
    }

	public void allLoadMonoBehavior<T>(Transform _trans, Vector<T> _contain)
		where T : UnityEngine.Component
	{
		if (null == _trans)
		{
			return;
		}
		
		T component = _trans.GetComponent<T>();
		// The "obstacle" match is exact and case-sensitive, and the children of a skipped object
		// are still searched.
		if (null != component && component.gameObject .name .Equals ("obstacle") == false )
		{
			_contain.push(component);
		}

		for ( int i=0;i<_trans .childCount ;i ++ )
		{
			Transform child = _trans .GetChild (i);
			allLoadMonoBehavior<T> (child , _contain);
		}
	}
}
