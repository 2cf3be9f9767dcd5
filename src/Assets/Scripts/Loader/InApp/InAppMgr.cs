using UnityEngine;
using System.Collections.Generic;

using sg;


using utillity;
using global;


namespace InApp {
	public class ProductInfo
	{
		public object vOrigin = null;

		public string vProductId = string.Empty;
		public string vType = string.Empty;
		public string vPrice = string.Empty;
		public string vPrice_Amount_Micros = string.Empty;
		public string vPrice_Currency_Code = string.Empty;
		public string vTitle = string.Empty;
		public string vDescription = string.Empty;
	}
	public class ConsumInfo
	{
		public ProductInfo vProductInfo = null;
		public object vOrigin = null;
	}
	
	public class InAppMgr
	{
		public static string gStoreAppID = "com.ixvotro.drilloadgg";

		#region InApp Product_id
		public static string gInApp_01 = "com.dorvolio.drillo.usedad";
		public static string gInApp_03 = "com.dorvolio.drilload.gold01";
		public static string gInApp_04 = "com.dorvolio.drilload.gold02";
		public static string gInApp_05 = "com.dorvolio.drilload.gold03";
		#endregion

		public static Map<string, ProductInfo> productInfos { get { return gProductInfos; } }




#region base Command
		private static Map<string, ProductInfo> gProductInfos = new Map<string, ProductInfo>();
		public static void requestProductInfo(System.Action<List<ProductInfo>, object> _caller)
		{
			if (gFNProductInfo != null)
			{
				return;
			}
			gProductInfos.allRemove();

			List<string> kIds = new List<string>();
			kIds.Add(gInApp_01);
			gFNProductInfo = _caller;
			GoogleStoreConnect.ProductInfoCommand.request(GoogleStoreConnect.gBase64, kIds, reciverProductInfo);
		}
		private static System.Action<List<ProductInfo>, object> gFNProductInfo = null;
		public static void reciverProductInfo(DevicePluginStream.ResponesStream _origin, List<NativeDefine.ProductInfo> _value)
		{
			List<ProductInfo> kProductInfos = new List<ProductInfo>();
			if (_origin.vIsSuccess && _value != null)
			{
				for( int i=0; i<_value.Count; ++i )
				{
					ProductInfo kProductInfo = new ProductInfo();
					kProductInfo.vProductId = _value[i].vProductId;
					kProductInfo.vType = _value[i].vType;
					kProductInfo.vPrice = _value[i].vPrice;
					kProductInfo.vPrice_Amount_Micros = _value[i].vPrice_Amount_Micros;
					kProductInfo.vPrice_Currency_Code = _value[i].vPrice_Currency_Code;
					kProductInfo.vTitle = _value[i].vTitle;
					kProductInfo.vDescription = _value[i].vDescription;
					kProductInfo.vOrigin = _value[i];

					kProductInfos.Add(kProductInfo);
					gProductInfos.push(kProductInfo.vProductId, kProductInfo);
				}
			}
			
			if (gFNProductInfo != null)
			{
				gFNProductInfo(kProductInfos, _value);
			}
			gFNProductInfo = null;
		}
#endregion




#region Consuming
		private static System.Action<List<ConsumInfo>, object> gFNConsumList = null;
		public static void requestConsumingProductInfo(System.Action<List<ConsumInfo>, object> _caller)
		{
			if( gFNConsumList != null )
			{
				return;
			}
			gFNConsumList = _caller;
			GoogleStoreConnect.ConsumingProductInfoCommand.request(GoogleStoreConnect.gBase64, reciveConsumingProductInfo);
		}
		public static void reciveConsumingProductInfo(DevicePluginStream.ResponesStream _origin, List<NativeDefine.BuyProductInfo> _value)
		{
			if (_origin.vIsSuccess)
			{
				if (_value != null)
				{
					List<ConsumInfo> kConsums = new List<ConsumInfo>();
					for( int i=0; i<_value.Count; ++i )
					{
						ConsumInfo kConsumInfo = new ConsumInfo();
						kConsumInfo.vProductInfo = productInfos.get( _value[i].vProductId );
						if( kConsumInfo.vProductInfo == null )
						{
							kConsumInfo.vProductInfo = new ProductInfo();
							kConsumInfo.vProductInfo.vProductId = _value[i].vProductId;
						}
						kConsumInfo.vOrigin = _value[i];
						kConsums.Add( kConsumInfo );
					}

					if (gFNConsumList != null)
					{
						gFNConsumList(kConsums, _value);
					}
				}
				else if (gFNConsumList != null)
				{
					gFNConsumList(null, null);
				}
			}
			else if (gFNConsumList != null)
			{
				gFNConsumList(null, null);
			}
			gFNConsumList = null;
		}
#endregion







#region Buy
		private static System.Action<ProductInfo, object> gFNBuy = null;
		public static void requestBuyProductInfo(string _productid, System.Action<ProductInfo, object> _caller)
		{
			if( gFNBuy != null )
			{
				return;
			}
			gFNBuy = _caller;
			GoogleStoreConnect.BuyProductCommand.request(GoogleStoreConnect.gBase64, _productid, sValue.gCryptoSalt, "inapp", reciveBuyProductInfo);
		}
		public static void reciveBuyProductInfo(DevicePluginStream.ResponesStream _origin, NativeDefine.BuyProductInfo _buyProductInfo)
		{
			if (_origin.vIsSuccess)
			{
				if (_buyProductInfo != null)
				{
					if (gFNBuy != null)
					{
						ProductInfo kProductInfo = productInfos.get(_buyProductInfo.vProductId);
						if (kProductInfo == null)
						{
							kProductInfo = new ProductInfo();
							kProductInfo.vProductId = _buyProductInfo.vProductId;
						}
						gFNBuy(kProductInfo, _buyProductInfo);
					}
				}
				else if (gFNBuy != null)
				{
					gFNBuy(null, null);
				}
			}
			else if (gFNBuy != null)
			{
				gFNBuy(null, null);
			}
			gFNBuy = null;
		}
#endregion


#region Consuming
		private static System.Action<ProductInfo, object> gFNConsum = null;
		public static void requestConsuming(object _buyInfo, ProductInfo _productInfo, System.Action<ProductInfo, object> _caller)
		{
			if( gFNConsum != null )
			{
				return;
			}
			
			NativeDefine.BuyProductInfo kBuyInfo = _buyInfo as NativeDefine.BuyProductInfo;
			if (kBuyInfo == null)
			{
				return;
			}

			gFNConsum = _caller;
			GoogleStoreConnect.ConsumingProductCommand.request(GoogleStoreConnect.gBase64, kBuyInfo, reciveConsuming);
		}
		public static void reciveConsuming(DevicePluginStream.ResponesStream _origin, NativeDefine.BuyProductInfo _value)
		{
			if (_origin.vIsSuccess)
			{
				if (_value != null)
				{
					if (gFNConsum != null)
					{
						ProductInfo kProductInfo = productInfos.get(_value.vProductId);
						if( kProductInfo == null )
						{
							kProductInfo = new ProductInfo();
							kProductInfo.vProductId = _value.vProductId;
						}
						gFNConsum( kProductInfo, _value );
					}
				}
				else if (gFNConsum != null)
				{
					gFNConsum(null, null);
				}
			}
			else if (gFNConsum != null)
			{
				gFNConsum(null, null);
			}
			gFNConsum = null;
		}
#endregion


#region AppMarket
		public static void requestMarket()
		{
#if UNITY_ANDROID

			requestGoogleMarket(gStoreAppID);
#elif UNITY_IPHONE
			requestAppleMarket(gStoreAppID);
#endif
		}
		public static void requestGoogleMarket(string _appID)
		{
			Application.OpenURL( sFunction.toString("market://details?id={0}", _appID) );
		}
		public static void requestAppleMarket(string _appID)
		{
			Application.OpenURL(sFunction.toString("itms-apps://itunes.apple.com/app/id{0}", _appID));
		}
#endregion




		private static System.Action<NativeDefine.AppVersionInfoResponeInfo> gFNAppVersion = null;
		public static void requestAppVersion(System.Action<NativeDefine.AppVersionInfoResponeInfo> _fnAppVersion)
		{
			if (gFNAppVersion != null)
			{
				return;
			}

			gFNAppVersion = _fnAppVersion;
			GoogleStoreConnect.AppVersionInfoCommand.request(reciveAppVersion);
		}
		public static void reciveAppVersion(DevicePluginStream.ResponesStream _origin, NativeDefine.AppVersionInfoResponeInfo _value)
		{
			if (_origin.vIsSuccess)
			{
				if (_value != null)
				{
					if (gFNAppVersion != null)
					{
						gFNAppVersion(_value);
					}
				}
				else if (gFNAppVersion != null)
				{
					gFNAppVersion(null);
				}
			}
			else
			{
				if (gFNAppVersion != null)
				{
					gFNAppVersion(null);
				}
			}
			gFNAppVersion = null;
		}
	}
}
