/*
 * Wraps the platform game service behind static methods: each request goes through a command
 * object, and its response comes back to a matching recive method, which records state or passes
 * the result to a stored callback. Login sets gIsLogin, and score, leaderboard, save and load
 * requests return without doing anything until it is true. Login, score and load each keep one
 * pending callback in a static field, cleared before that callback is invoked.
 */
namespace GameCenter
{
	using UnityEngine;
	using DevicePluginStream;
	using System;
	using GoogleGameCenterConnect;
	using NativeDefine;

	public class GameCenter
	{
		private static bool															gIsLogin													= false;
		private static Action<bool>													vFnLogin													= null;
		private static Action<bool>													vFnLeaderboard												= null;
		public static Action<string>												vFnLoadData													= null;
		
		public static bool isLogin
		{
			get	
			{
				return gIsLogin;
			}
		}
		
		public static void requestLogin(Action<bool> _caller)
		{
			// While a callback is pending, further calls are dropped and their caller is never
			// invoked.
			if(vFnLogin != null)
			{
				return;
			}
			vFnLogin = _caller;
			LoginCommand.request(true, reciveLogin);
		}
		
		/// <summary>
		/// Refreshes the login state without a callback; a caller already pending from the other
		/// overload is still answered.
		/// </summary>
		public static void requestLogin()
		{
			LoginCommand.request(true, reciveLogin);
		}
		
		public static void reciveLogin(ResponesStream _responesStream, bool _value)
		{
			gIsLogin = _value;
			if(vFnLogin != null)
			{
				Action<bool> lCaller = vFnLogin;
				vFnLogin = null;
				lCaller(_value);
			}
		}
		
		public static string gScoreRank = "YOUR_LEADERBOARD_ID";
		
		public static void requestLeaderboardSocre(string _leaderBoardID, string _valueType, string _value)
		{
			if(!gIsLogin)
			{
				return;
			}
			// Clears any earlier caller so that a previous score request's callback is not invoked
			// with this result.
			vFnLeaderboard = null;
			SubmitSocreCommand.request(_leaderBoardID, _valueType, _value, reciveLeaderboardSocre);
		}
		
		public static void requestLeaderboardSocre(string _leaderBoardID, string _valueType, string _value, Action<bool> _caller)
		{
			// When not logged in, _caller is never invoked, so callers cannot rely on getting an
			// answer.
			if(!gIsLogin)
			{
				return;
			}
			vFnLeaderboard = _caller;
			SubmitSocreCommand.request(_leaderBoardID, _valueType, _value, reciveLeaderboardSocre);
		}
		
		public static void reciveLeaderboardSocre(ResponesStream _responesStream, bool _value)
		{
			if(vFnLeaderboard != null)
			{
				Action<bool> lCaller = vFnLeaderboard;
				vFnLeaderboard = null;
				lCaller(_value);
			}
		}
		
		public static void requestLeaderboardView(string _leaderBoardID, bool _isAll)
		{
			if(!gIsLogin)
			{
				return;
			}
			ViewBoardCommand.requestLeader(_leaderBoardID, _isAll, reciveLeaderboardView);
		}
		
		public static void reciveLeaderboardView(ResponesStream _responesStream, bool _value)
		{
		}

		public static void requestSave(bool _isViewUI, string _titleName, string _saveName, string _saveDesc, string _saveData, 
		                               string _coverImageData, Action<ResponesStream, bool> _caller)
		{
			if(!gIsLogin)
			{
				return;
			}
			GameDataSaveCommand.request(_isViewUI, _titleName, _saveName, _saveDesc, _saveData, _coverImageData, _caller);
		}
		
		public static void requestLoad(bool _isViewUI, string _titleName, string _saveName, Action<string> _caller)
		{
			if(!gIsLogin)
			{
				return;
			}
			if(vFnLoadData != null)
			{
				return;
			}
			vFnLoadData = _caller;
			GameDataLoadCommand.request(_isViewUI, _titleName, _saveName, reciveGameDataLoad);
		}

		public static void reciveGameDataLoad(ResponesStream _stream, GameDataResponeInfo _responeInfo)
		{
			string lData = string.Empty;
			// On failure the caller receives an empty string rather than null.
			if(_stream.vIsSuccess)
			{
				lData = _responeInfo.vSaveData;
			}
			
			if(vFnLoadData != null)
			{
				Action<string> lCaller = vFnLoadData;
				vFnLoadData = null;
				lCaller(lData);
			}
			lData = null;
			vFnLoadData = null;
		}		
	}
}
