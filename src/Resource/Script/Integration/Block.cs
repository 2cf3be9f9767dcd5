/*
 * Wraps one static-data block record and, in load, looks up its resource and collider entries in
 * the shared StaticDataInfomation from GameDataMgr; a null argument returns false and keeps
 * earlier state.
 */
using UnityEngine;



namespace Integration
{
	public class Block
	{						
		private staticData.blockResource vResource;
		private staticData.blockCollider vCollider;
		
		private staticData.block vBlock;

		public Block()
		{
		}

		public bool load(staticData.block _block)
		{
			if(null == _block)
			{
				return false;
			}
			
			StaticDataInfomation _staticInfo = GameDataMgr.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
			vBlock = _block;
			vResource = _staticInfo.blockResources.get(vBlock.resourceIdx);
			vCollider = _staticInfo.blockColliders.get(vBlock.colliderIdx);
			
			return true;
		}
	}
}
