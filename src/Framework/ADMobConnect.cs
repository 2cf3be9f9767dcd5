/*
 * Keeps one Advertising per ad unit id in a static map, created the first time any public call
 * names that id, so every call with the same id reaches the same object and a null id does
 * nothing. onLoadAdMobInterstitial creates the SDK interstitial and starts a load, and onShow
 * shows it only once it has loaded. Listeners added with onConnect are told of the interstitial's
 * events. When an ad closes it is destroyed and a new one starts loading, so a later onShow can
 * show again once that load is done.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

// The game's AdMob wrapper: one interstitial per ad unit id, its events told to the connected listeners.
public class ADMobConnect
{
    public interface IADMobEvent
    {
        void onAdLoaded(ADMobConnect.Advertising _object, EventArgs _event);
        void onAdFailedToLoad(ADMobConnect.Advertising _object, AdFailedToLoadEventArgs _event);
        void onAdOpening(ADMobConnect.Advertising _object, EventArgs _event);
        void onAdClosed(ADMobConnect.Advertising _object, EventArgs _event);
    }

    /// <summary>
    /// Entries are never removed: an id keeps its Advertising for the life of the program, even one
    /// first made by onConnect or onShow.
    /// </summary>
    private static Dictionary<string, Advertising> gAdvertisings = new Dictionary<string, Advertising>();

    //-------------------------------------------------------------------
    public static void onLoadAdMobInterstitial(string _adUnitID)
    {
        Advertising kAdvertising = getAdvertising(_adUnitID);
        if (kAdvertising != null)
        {
            kAdvertising.onLoad();
        }
    }

    //-------------------------------------------------------------------
    public static void onConnect(string _adUnitID, IADMobEvent _listener)
    {
        // Connecting before any load is allowed; the listener is kept and hears events once the
        // interstitial exists.
        Advertising kAdvertising = getAdvertising(_adUnitID);
        if (kAdvertising != null)
        {
            kAdvertising.pushListener(_listener);
        }
    }

    //-------------------------------------------------------------------
    public static void onDisconnect(string _adUnitID, IADMobEvent _listener)
    {
        Advertising kAdvertising = getAdvertising(_adUnitID);
        if (kAdvertising != null)
        {
            kAdvertising.removeListener(_listener);
        }
    }

    //-------------------------------------------------------------------
    // shows the interstitial if it has loaded
    public static void onShow(string _adUnitID)
    {
        // For an id that was never loaded, this makes an empty entry and shows nothing, because
        // its interstitial is still null.
        Advertising kAdvertising = getAdvertising(_adUnitID);
        if (kAdvertising != null)
        {
            kAdvertising.onShow();
        }
    }

    //-------------------------------------------------------------------
    private static Advertising getAdvertising(string _adUnitID)
    {
        // A dictionary key cannot be null, so a null id returns null here and every public call
        // then skips its action.
        if (_adUnitID == null)
        {
            return null;
        }

        Advertising kAdvertising = null;
        if (!gAdvertisings.TryGetValue(_adUnitID, out kAdvertising))
        {
            kAdvertising = new Advertising(_adUnitID);
            gAdvertisings.Add(_adUnitID, kAdvertising);
        }
        return kAdvertising;
    }

    //-------------------------------------------------------------------
    // one interstitial ad unit; loads the next ad when one closes
    public class Advertising
    {
        private string vAdUnitID = string.Empty;
        private InterstitialAd vInterstitial = null;
        private List<IADMobEvent> vListeners = new List<IADMobEvent>();

        //-------------------------------------------------------------------
        public Advertising(string _adUnitID)
        {
            vAdUnitID = _adUnitID;
        }

        //-------------------------------------------------------------------
        public void pushListener(IADMobEvent _listener)
        {
            // Null and repeated listeners are skipped, so each connected listener hears an event
            // once.
            if (_listener != null && !vListeners.Contains(_listener))
            {
                vListeners.Add(_listener);
            }
        }

        //-------------------------------------------------------------------
        public void removeListener(IADMobEvent _listener)
        {
            // Removing a listener that was never connected leaves the list as it was.
            vListeners.Remove(_listener);
        }

        //-------------------------------------------------------------------
        public void onLoad()
        {
            // Handlers are attached only when the interstitial is created, so calling onLoad again
            // reloads the same object without doubling its handlers.
            if (vInterstitial == null)
            {
                vInterstitial = new InterstitialAd(vAdUnitID);
                // The handlers pass this Advertising, not the SDK sender, so a listener can tell
                // which ad unit raised the event.
                vInterstitial.OnAdLoaded += (object _sender, EventArgs _event) => send(kListener => kListener.onAdLoaded(this, _event));
                vInterstitial.OnAdFailedToLoad += (object _sender, AdFailedToLoadEventArgs _event) => send(kListener => kListener.onAdFailedToLoad(this, _event));
                vInterstitial.OnAdOpening += (object _sender, EventArgs _event) => send(kListener => kListener.onAdOpening(this, _event));
                vInterstitial.OnAdClosed += onClosed;
            }
            vInterstitial.LoadAd();
        }

        //-------------------------------------------------------------------
        public void onShow()
        {
            if (vInterstitial != null && vInterstitial.IsLoaded())
            {
                vInterstitial.Show();
            }
        }

        //-------------------------------------------------------------------
        private void onClosed(object _sender, EventArgs _event)
        {
            // Listeners hear the close first; then the used interstitial is destroyed and nulled,
            // so onLoad builds a new one and starts its load at once.
            send(kListener => kListener.onAdClosed(this, _event));
            vInterstitial.Destroy();
            vInterstitial = null;
            onLoad();
        }

        //-------------------------------------------------------------------
        // a copy, so a listener may disconnect while told
        private void send(Action<IADMobEvent> _call)
        {
            // A listener connected during a send is not told until the next event.
            IADMobEvent[] kListeners = vListeners.ToArray();
            for (int i = 0; i < kListeners.Length; ++i)
            {
                _call(kListeners[i]);
            }
        }
    }
}
