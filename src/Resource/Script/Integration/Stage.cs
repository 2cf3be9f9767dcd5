/*
 * Builds a stage's weighted block list from its static row and picks blocks from it at random.
 * load splits the colon-separated block ids and percents, creates one block per pair, sorts the
 * blocks and derives a category name. gachaBlock and the obstacle checks then roll against those
 * rates.
 */
using UnityEngine;

using sg;


namespace Integration
{
	public class Stage
	{
		private staticData.stage vStage;
		private Vector<Extends.Block> vBlocks = new Vector<Extends.Block>();
		private string vCategory = string.Empty;

		public Stage()
		{
		}
				
		public Vector<Extends.Block> blocks
		{
			get{return vBlocks;}
		}
		public staticData.stage stage
		{
			get{return vStage;}
		}
		public ulong idx
		{
			get{return vStage.idx;}
		}
		public ulong stageType
		{
			get{return vStage.stageType;}
		}
		public float startDistance
		{
			get{return vStage.startDistance;}
		}
		public float blockFailedHPPoint
		{
			get{return vStage.blockFailedHPPoint;}
		}
		public string appearBlocks
		{
			get{return vStage.appearBlocks;}
		}
		public string appearBlockPercents
		{
			get{return vStage.appearBlockPercents;}
		}
		public bool isLeftObstacle
		{
			get{
				if(null == vStage)
				{
					return false;
				}

				// A zero rate returns false without rolling.
				if(0.0f == vStage.leftObstacleRate)
				{
					return false;
				}
				
				return utillity.sFunction.gacha(vStage.leftObstacleRate);	
			}
		}
		public bool isRightObstacle
		{
			get{
				if(null == vStage)
				{
					return false;
				}
				
				if(0.0f == vStage.rightObstacleRate)
				{
					return false;
				}
				
				return utillity.sFunction.gacha(vStage.rightObstacleRate);
			}
		}
		public string category
		{
			get{return vCategory;}
		}
		public bool load(staticData.stage _stage)
		{
			if(null == _stage)
			{
				return false;
			}
			
			vStage = _stage;
			// The two strings are read in parallel by index, so appearBlockPercents needs at least
			// as many entries as appearBlocks. For example, "3:7" with "40:60" gives block 3 at 40
			// and block 7 at 60. An entry that can't be parsed makes Parse throw.
			string[] _appearArray = utillity.Parser.parserFromSplit(vStage.appearBlocks, ":");
			string[] _appearPercent = utillity.Parser.parserFromSplit(vStage.appearBlockPercents, ":");
			vBlocks.allRemove();
			for(int i = 0; i < _appearArray.Length; i ++)
			{
				ulong _idx = ulong.Parse(_appearArray[i]);
				float _percent = float.Parse(_appearPercent[i]);

				Extends.Block _ex = new Extends.Block();
				_ex.load(_idx, _percent);
				vBlocks.push(_ex);
			}
			vBlocks.sort(new Extends.IBlockSort());

			// D2 pads to two digits, so stageType 3 gives "stage_03".
			vCategory = string.Format("stage_{0:D2}", vStage.stageType);
			return true;
		}

		/// <summary>
		/// Rolls each block in sorted order with its own percent and returns the first that
		/// succeeds, or the last block when none does. blocks must not be empty, because the
		/// fallback reads index count-1.
		/// </summary>
		public Extends.Block gachaBlock()
		{
			if(null == vStage)
			{
				return null;
			}

			Extends.Block _block = null;
			for(int i = 0; i < blocks.count; i ++)
			{
				Extends.Block _ex = blocks.get(i);
				if(utillity.sFunction.gacha(_ex.percent))
				{
					_block = _ex;
					break;
				}
			}
			if(null == _block)
			{
				_block = blocks.get(blocks.count-1);
			}
			return _block;
		}
		public bool isItemBlock
		{
			get{ 
				if(null == vStage)
				{
					return false;
				}
				
				return false;
			}
		}
	}
}
