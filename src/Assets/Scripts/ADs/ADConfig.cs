/*
 * Holds ad network IDs as static fields and has two static entry points: one asks ADMobConnect to
 * load an interstitial using InterstitialList.g01, the other starts AdvertisingMgr with a null
 * argument.
 */
using UnityEngine;


namespace ADs
{
	public class VidioList
	{
		public VidioList()
		{
		}
		
		public static string[] gAdColonyZoneIDs = {
			"YOUR_ADCOLONY_ZONE_ID"
		};

		public static string[] gUnityZoneIDs = {
			"rewardedVideo"
		};
	}

	public class InterstitialList
	{
		public InterstitialList()
		{
		}

		public static string g01		= "YOUR_ADMOB_INTERSTITIAL_ID";
	}
	
	public class ADs
	{
		public ADs()
		{
		}

		public static void initADMobs()
		{
			ADMobConnect.onLoadAdMobInterstitial(InterstitialList.g01);
		}
		
		public static void initADs()
		{
			SingletonObject<AdvertisingMgr>.instance.onInitalize(null);
		}
	}
}
