// Stand-in for the phone plug-in bridge's Google Play Games commands (GoogleGameCenterConnect).
using System;
using System.Collections.Generic;
using DevicePluginStream;
using NativeDefine;

namespace GoogleGameCenterConnect
{
    // login succeeds and is remembered; the other commands need it
    public static class LoginCommand
    {
        internal static bool isLogin = false;

        public static void request(bool _isViewUI, Action<ResponesStream, bool> _caller)
        {
            isLogin = true;
            _caller?.Invoke(new ResponesStream(true), true);
        }
    }

    //-------------------------------------------------------------------
    public static class SubmitSocreCommand
    {
        public static void request(string _leaderBoardID, string _valueType, string _value, Action<ResponesStream, bool> _caller)
        {
            _caller?.Invoke(new ResponesStream(LoginCommand.isLogin), LoginCommand.isLogin);
        }
    }

    //-------------------------------------------------------------------
    // the board shows (and is logged) once logged in
    public static class ViewBoardCommand
    {
        public static void requestLeader(string _leaderBoardID, bool _isAll, Action<ResponesStream, bool> _caller)
        {
            if (LoginCommand.isLogin) { UnityEngine.Debug.Log("leaderboard " + _leaderBoardID); }
            _caller?.Invoke(new ResponesStream(LoginCommand.isLogin), LoginCommand.isLogin);
        }
    }

    //-------------------------------------------------------------------
    // saved games live in memory, one per save name
    public static class GameDataSaveCommand
    {
        internal static readonly Dictionary<string, string> gSaves = new Dictionary<string, string>();

        public static void request(bool _isViewUI, string _titleName, string _saveName, string _saveDesc, string _saveData, string _coverImageData, Action<ResponesStream, bool> _caller)
        {
            bool kIsSuccess = LoginCommand.isLogin && _saveName != null;
            if (kIsSuccess)
            {
                gSaves[_saveName] = _saveData;
            }
            _caller?.Invoke(new ResponesStream(kIsSuccess), kIsSuccess);
        }
    }

    //-------------------------------------------------------------------
    public static class GameDataLoadCommand
    {
        public static void request(bool _isViewUI, string _titleName, string _saveName, Action<ResponesStream, GameDataResponeInfo> _caller)
        {
            string kData = null;
            if (!LoginCommand.isLogin || _saveName == null || !GameDataSaveCommand.gSaves.TryGetValue(_saveName, out kData))
            {
                _caller?.Invoke(new ResponesStream(false), null);
                return;
            }
            _caller?.Invoke(new ResponesStream(true), new GameDataResponeInfo { vSaveData = kData });
        }
    }
}
