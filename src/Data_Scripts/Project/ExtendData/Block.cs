/*
 * Wraps one block entry from the static game data, together with the resource and collider entries
 * it points to and a percent supplied by the caller. Once load has succeeded, the getters read
 * straight through to those entries.
 */
namespace Extends
{
	using UnityEngine;
	using utillity;
	using define;
	using staticData;

	public class Block
	{
		private blockResource		vResource;
		private blockCollider		vCollider;
		private block				vBlock;
		/// <summary>
		/// Weight handed to load. IBlockSort uses it to order blocks from low to high.
		/// </summary>
		private float				vPercent;
		
		public Block()				{}

		public float percent
		{
			get
			{
				return vPercent;
			}
		}

		public string category
		{
			get
			{
				return vResource.category;
			}
		}

		public string code
		{
			get
			{
				return vResource.code;
			}
		}

		public string texture
		{
			get
			{
				return vResource.texture;
			}
		}
		
		public string sprite
		{
			get
			{
				return vResource.sprite;
			}
		}

		public float hp
		{
			get
			{
				return vBlock.hp;
			}
		}

		/// <summary>
		/// Index 0 returns false and leaves every field untouched. Otherwise the block is looked up
		/// first, because its resourceIdx and colliderIdx pick the other two entries.
		/// </summary>
		public bool load(ulong _index, float _percent)
		{
			if(_index == 0)
			{
				return false;
			}
			StaticDataInfomation	lInfo	= SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
			vBlock							= lInfo.blocks.get(_index);
			vResource						= lInfo.blockResources.get(vBlock.resourceIdx);
			vCollider						= lInfo.blockColliders.get(vBlock.colliderIdx);
			vPercent						= _percent;
			return true;
		}
	}
}
