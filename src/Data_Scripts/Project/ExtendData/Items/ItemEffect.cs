/*
 * A poolable timed effect for one item. onParser stores the item and starts a timer for item
 * indices 11 and 12, and onUpdate advances that timer each frame.
 */
namespace Extends
{
	using UnityEngine;
	using utillity;
	using define;
	using staticData;
	
	public class ItemEffect : ClassObjectPool.ClassObject
	{
		protected item				vItem;
		private Timer				vTimer			= new Timer();

		public ItemEffect()
		{
		}
		
		public ulong idx
		{
			get
			{
				return vItem.idx;
			}
		}
		
		public float value1
		{
			get
			{
				return vItem.value1;
			}
		}
		
		public float value2
		{
			get
			{
				return vItem.value2;
			}
		}
		
		public float value3
		{
			get
			{
				return vItem.value3;
			}
		}
		
		public float value4
		{
			get
			{
				return vItem.value4;
			}
		}

		public void onParser(item _item)
		{
			vItem = _item;
			ulong	lIdx	= _item.idx;
			if(lIdx >= 8 &&
			   lIdx <= 12)
			{
				// Indices 8 to 12 map to cases 0 to 4. Only index 11 (duration value2) and index
				// 12 (duration value1) start a timer.
				switch(lIdx - 8)
				{
					case 0:{
					}break;
					case 1:{
					}break;
					case 2:{
					}break;
					case 3:{
						vTimer.onStartTimer(value2, onFinish);
					}break;
					case 4:{
						vTimer.onStartTimer(value1, onFinish);
					}break;
				}
			}
		}
		
		public void onFinish()
		{
		}

		/// <summary>
		/// Returns true once the timer is no longer running. ItemEffects takes that as the signal
		/// to dispose and remove this effect.
		/// </summary>
		public virtual bool onUpdate(float _deltaTime)
		{
			vTimer.updateTimer(_deltaTime);
			return !vTimer.isRuning;
		}
	}
}
