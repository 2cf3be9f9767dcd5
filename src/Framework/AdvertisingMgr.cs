/*
 * Sets up Unity Ads once and shows rewarded videos through one Advertising object built for the
 * first zone id. Until onInitalize has run, isReady is false, and every onShow reports failed
 * straight to its listener. A listener passed to onShow takes the place of the one stored at
 * setup.
 */
using UnityEngine;

// Rewarded videos (Unity Ads): started once, then each shown video's result goes to its listener.
public class AdvertisingMgr : SingletonObject<AdvertisingMgr>
{
    private UnityAdsConnect.Advertising vAdvertising = null;
    private UnityAdsConnect.IUnityAdsEvent vListener = null;

    //-------------------------------------------------------------------
    // _listener: gets the results of videos shown without one
    public void onInitalize(UnityAdsConnect.IUnityAdsEvent _listener)
    {
        vListener = _listener;
        // A repeat call only swaps the default listener; the SDK setup and the Advertising object
        // are made once.
        if (vAdvertising != null)
        {
            return;
        }

        UnityAdsConnect.onInitalize();
        vAdvertising = new UnityAdsConnect.Advertising(ADs.VidioList.gUnityZoneIDs[0]);
    }

    //-------------------------------------------------------------------
    public bool isReady
    {
        get { return vAdvertising != null && vAdvertising.isReady; }
    }

    //-------------------------------------------------------------------
    public void onShow(UnityAdsConnect.IUnityAdsEvent _listener)
    {
        UnityAdsConnect.IUnityAdsEvent kListener = _listener != null ? _listener : vListener;
        if (false == isReady)
        {
            if (kListener != null)
            {
                // vAdvertising can still be null here if setup never ran, so listeners must accept
                // a null source.
                kListener.onResult(vAdvertising, UnityAdsConnect.eResult.failed);
            }
            return;
        }

        vAdvertising.onShow(kListener);
    }
}
