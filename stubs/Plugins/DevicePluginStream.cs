// Stand-in for the phone plug-in bridge's answer stream (DevicePluginStream).
namespace DevicePluginStream
{
    // what every native command answers with
    public class ResponesStream
    {
        public bool vIsSuccess = false;

        public ResponesStream(bool _isSuccess)
        {
            vIsSuccess = _isSuccess;
        }
    }
}
