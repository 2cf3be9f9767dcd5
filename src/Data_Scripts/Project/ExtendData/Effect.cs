/*
 * Holds one effect entry from the static game data and the resource and collider entries it
 * references. The string getters read from the resource entry after load has run.
 */
namespace Extends
{
	using UnityEngine;
	using utillity;
	using define;
	using staticData;

	public class Effect
	{
		private effectResource		vResource;
		private effectCollider		vCollider;
		private effect				vEffect;

		public Effect()				{}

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

		public string skin
		{
			get
			{
				return vResource.skin;
			}
		}

		/// <summary>
		/// Returns false for index 0 without changing state. The effect must be fetched before its
		/// resourceIdx and colliderIdx can be resolved.
		/// </summary>
		public bool load(ulong _effectIdx)
		{
			if(_effectIdx == 0)
			{
				return false;
			}
			StaticDataInfomation	lInfo	= SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
			vEffect							= lInfo.effects.get(_effectIdx);
			vResource						= lInfo.effectResources.get(vEffect.resourceIdx);
			vCollider						= lInfo.effectColliders.get(vEffect.colliderIdx);
			return true;
		}
	}
}
