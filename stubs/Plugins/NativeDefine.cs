// Stand-in for the phone plug-in bridge's answer data (NativeDefine).
namespace NativeDefine
{
    public class ProductInfo
    {
        public string vProductId = string.Empty;
        public string vType = string.Empty;
        public string vPrice = string.Empty;
        public string vPrice_Amount_Micros = string.Empty;
        public string vPrice_Currency_Code = string.Empty;
        public string vTitle = string.Empty;
        public string vDescription = string.Empty;
    }

    public class BuyProductInfo
    {
        public string vProductId = string.Empty;
    }

    public class AppVersionInfoResponeInfo
    {
        public string vAppVersion = string.Empty;
        public string vStoreAppVersion = string.Empty;
    }

    public class GameDataResponeInfo
    {
        public string vSaveData = string.Empty;
    }
}
