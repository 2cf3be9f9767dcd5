// Stand-in for the phone plug-in bridge's device commands (DeviceConfigConnect): vibration is accepted and logged.
using System;
using DevicePluginStream;

public static class DeviceConfigConnect
{
    public static class VibrateInfoCommand
    {
        public static void request(Action<ResponesStream, bool> _caller)
        {
            _caller?.Invoke(new ResponesStream(true), true);
        }
    }

    //-------------------------------------------------------------------
    public static class VibrateCommand
    {
        public static void request(long[] _pattern, bool _isRepeat, Action<ResponesStream, bool> _caller)
        {
            UnityEngine.Debug.Log("vibrate " + string.Join(" ", _pattern));
            _caller?.Invoke(new ResponesStream(true), true);
        }
    }
}
