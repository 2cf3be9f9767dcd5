/*
 * Plays Unity Ads videos, with one Advertising object for each zone id. isReady asks the SDK
 * whether that zone can show a video now, and onShow plays it. The SDK's ShowResult comes back
 * through onFinish, which turns it into an eResult and gives it to the listener together with the
 * Advertising object that showed the video. onInitalize starts the SDK.
 */
using UnityEngine.Advertisements;

// The game's Unity Ads wrapper: a rewarded video per zone, its end told to a listener as eResult.
public class UnityAdsConnect
{
    public interface IUnityAdsEvent
    {
        void onResult(UnityAdsConnect.Advertising _object, UnityAdsConnect.eResult _result);
    }

    public enum eResult
    {
        skip,
        failed,
        expired,
        ok,
    }

    //-------------------------------------------------------------------
    public static void onInitalize()
    {
        Advertisement.Initialize();
    }

    //-------------------------------------------------------------------
    // one video zone
    public class Advertising
    {
        private string vZoneID = string.Empty;

        //-------------------------------------------------------------------
        public Advertising(string _zoneID)
        {
            vZoneID = _zoneID;
        }

        //-------------------------------------------------------------------
        public bool isReady
        {
            get { return Advertisement.IsReady(vZoneID); }
        }

        //-------------------------------------------------------------------
        public void onShow(IUnityAdsEvent _listener)
        {
            // The lambda captures this call's listener, so each show reports to the listener it
            // was given. A null listener still shows the video, and onFinish then drops the
            // result.
            Advertisement.Show(vZoneID, (ShowResult _result) => onFinish(_listener, _result));
        }

        //-------------------------------------------------------------------
        private void onFinish(IUnityAdsEvent _listener, ShowResult _result)
        {
            if (_listener == null)
            {
                return;
            }

            // Any ShowResult other than Finished or Skipped, such as Failed, stays failed.
            // Finished gives ok and Skipped gives skip.
            eResult kResult = eResult.failed;
            switch (_result)
            {
                case ShowResult.Finished: kResult = eResult.ok; break;
                case ShowResult.Skipped: kResult = eResult.skip; break;
            }
            // Passing this lets one listener tell its zones apart.
            _listener.onResult(this, kResult);
        }
    }
}
