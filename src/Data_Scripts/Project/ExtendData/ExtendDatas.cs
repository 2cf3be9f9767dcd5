/*
 * Comparers that sort Block and Item objects by their percent value in ascending order, for use
 * with sorting calls.
 */
using System.Collections;
using System.Collections.Generic;

namespace Extends
{
	using UnityEngine;
	using utillity;
	using define;
	using staticData;

	public class IBlockSort : System.Collections.Generic.IComparer<Block>
	{
		/// <summary>
		/// Returns 1, -1 or 0. For percents 0.2 and 0.5, a sorts before b.
		/// </summary>
		public int Compare(Block a, Block b)
		{
			if(a.percent > b.percent)
			{
				return 1;
			}
			else if(a.percent < b.percent)
			{
				return -1;
			}
			return 0;
		}
	}
	
	public class IItemSort : System.Collections.Generic.IComparer<Item>
	{
		public int Compare(Item a, Item b)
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
