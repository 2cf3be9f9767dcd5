// Stand-in for the phone plug-in bridge's Google Play billing and store commands (GoogleStoreConnect).
using System;
using System.Collections.Generic;
using DevicePluginStream;
using NativeDefine;

// Answers unpaid: nothing is owned and a buy fails, unless a test pays for an id.
public static class GoogleStoreConnect
{
    public static string gBase64 = string.Empty;

    // test hook only: ids a test has paid for; a buy of one succeeds, the owned list holds them, a consume uses one up
    public static readonly HashSet<string> gTestPaidProductIds = new HashSet<string>();

    // the app's version; the store has the same one
    private const string gAppVersion = "1.0.0";

    //-------------------------------------------------------------------
    public static class ProductInfoCommand
    {
        public static void request(string _base64, List<string> _productIds, Action<ResponesStream, List<ProductInfo>> _caller)
        {
            List<ProductInfo> kInfos = new List<ProductInfo>();
            foreach (string kId in _productIds)
            {
                ProductInfo kInfo = new ProductInfo();
                kInfo.vProductId = kId;
                kInfo.vType = "inapp";
                kInfo.vTitle = kId;
                kInfo.vDescription = kId;
                kInfos.Add(kInfo);
            }
            _caller?.Invoke(new ResponesStream(true), kInfos);
        }
    }

    //-------------------------------------------------------------------
    public static class ConsumingProductInfoCommand
    {
        public static void request(string _base64, Action<ResponesStream, List<BuyProductInfo>> _caller)
        {
            List<BuyProductInfo> kOwned = new List<BuyProductInfo>();
            foreach (string kId in gTestPaidProductIds)
            {
                kOwned.Add(new BuyProductInfo { vProductId = kId });
            }
            _caller?.Invoke(new ResponesStream(true), kOwned);
        }
    }

    //-------------------------------------------------------------------
    public static class BuyProductCommand
    {
        public static void request(string _base64, string _productId, string _payload, string _type, Action<ResponesStream, BuyProductInfo> _caller)
        {
            if (_productId == null || !gTestPaidProductIds.Contains(_productId))
            {
                _caller?.Invoke(new ResponesStream(false), null);
                return;
            }
            _caller?.Invoke(new ResponesStream(true), new BuyProductInfo { vProductId = _productId });
        }
    }

    //-------------------------------------------------------------------
    public static class ConsumingProductCommand
    {
        public static void request(string _base64, BuyProductInfo _buyInfo, Action<ResponesStream, BuyProductInfo> _caller)
        {
            if (_buyInfo == null || _buyInfo.vProductId == null || !gTestPaidProductIds.Remove(_buyInfo.vProductId))
            {
                _caller?.Invoke(new ResponesStream(false), null);
                return;
            }
            _caller?.Invoke(new ResponesStream(true), _buyInfo);
        }
    }

    //-------------------------------------------------------------------
    public static class AppVersionInfoCommand
    {
        public static void request(Action<ResponesStream, AppVersionInfoResponeInfo> _caller)
        {
            AppVersionInfoResponeInfo kInfo = new AppVersionInfoResponeInfo();
            kInfo.vAppVersion = gAppVersion;
            kInfo.vStoreAppVersion = gAppVersion;
            _caller?.Invoke(new ResponesStream(true), kInfo);
        }
    }
}
