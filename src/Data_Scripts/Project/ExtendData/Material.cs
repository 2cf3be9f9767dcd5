/*
 * Pairs a material type with a percent; load refuses a null type, returning false and leaving both
 * fields as they were.
 */
namespace Extends
{
	using UnityEngine;
	using utillity;
	using define;
	using staticData;
	
	public class Material
	{
		public materialType			vMaterialType;
		public float				vPercent;
		
		public Material()			{}
		
		public bool load(float _percent, materialType _materialType)
		{
			if(_materialType == null)
			{
				return false;
			}
			vMaterialType						= _materialType;
			vPercent							= _percent;
			return true;
		}
	}
}
