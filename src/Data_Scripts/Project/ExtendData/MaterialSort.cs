/*
 * Sorts Material objects by vPercent in ascending order, returning 1, -1 or 0 like the block and
 * item comparers.
 */
using System.Collections;
using System.Collections.Generic;

namespace Extends
{
	using UnityEngine;
	using utillity;
	using define;
	using staticData;

	public class IMaterialSort : System.Collections.Generic.IComparer<Material>
	{
		public int Compare(Material a, Material b)
		{
			if(a.vPercent > b.vPercent)
			{
				return 1;
			}
			else if(a.vPercent < b.vPercent)
			{
				return -1;
			}
			return 0;
		}
	}
}
