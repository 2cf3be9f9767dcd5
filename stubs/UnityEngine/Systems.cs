// Stand-in for Unity's Time, Application, Screen, Input and Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float gTimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }

        // deltaTime = the frame step x timeScale
        public static float timeScale
        {
            get { return gTimeScale; }
            set { gTimeScale = value; }
        }

        internal static void beginFrame(float _step)
        {
            deltaTime = _step * gTimeScale;
            time += deltaTime;
        }

        internal static void reset()
        {
            gTimeScale = 1f;
            deltaTime = time = 0f;
        }
    }

    //-------------------------------------------------------------------
    public enum ThreadPriority { Low }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; }

        // a folder the host or a test sets; ./save under the working folder by default
        public static string persistentDataPath { get; set; } = Path.GetFullPath("save");

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets"); } }

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // set by Quit: the frame ends with the quit sequence, then the host ends the process
        public static bool isQuitRequested { get; set; }

        public static readonly List<string> openedURLs = new List<string>();

        public static void Quit() { isQuitRequested = true; }

        /// <summary>
        /// Unity hands the URL to the system to open; this stub does not open it, and only appends
        /// it to openedURLs and logs it.
        /// </summary>
        public static void OpenURL(string _url)
        {
            openedURLs.Add(_url);
            Debug.Log("OpenURL " + _url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height are read-only and report the actual display; here both
        /// are settable and start at 720 by 1280.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static int sleepTimeout { get; set; }
    }

    //-------------------------------------------------------------------
    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // the back key only
    public enum KeyCode { Escape }

    // the touches and the key the host sets for one frame
    public static class Input
    {
        static Touch[] gTouches = new Touch[0];
        static KeyCode? gKeyDown = null;

        public static Touch[] touches { get { return (Touch[])gTouches.Clone(); } }
        public static int touchCount { get { return gTouches.Length; } }

        // the host gives touches only: the mouse stays up
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButtonDown(int _button) { return false; }
        public static bool GetMouseButtonUp(int _button) { return false; }
        public static bool GetMouseButton(int _button) { return false; }

        public static bool GetKeyDown(KeyCode _key) { return gKeyDown == _key; }

        public static void SetTouches(params Touch[] _touches) { gTouches = _touches; }
        public static void SetKeyDown(KeyCode _key) { gKeyDown = _key; }

        internal static void endFrame()
        {
            gTouches = new Touch[0];
            gKeyDown = null;
        }
    }

    //-------------------------------------------------------------------
    // Debug.Log* write a line to standard error
    public static class Debug
    {
        public static void Log(object _message) { Console.Error.WriteLine(_message); }
        public static void LogError(object _message) { Console.Error.WriteLine("error: " + _message); }
        public static void LogException(Exception _exception) { Console.Error.WriteLine("exception: " + _exception); }
    }
}
