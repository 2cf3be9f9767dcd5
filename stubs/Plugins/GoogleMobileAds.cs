// Stand-in for the Google Mobile Ads (AdMob) plug-in: an interstitial loads, shows and closes at once.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward
    {
        public string Type = string.Empty;
        public double Amount = 0;
    }

    //-------------------------------------------------------------------
    public class InterstitialAd
    {
        private readonly string vAdUnitId;
        private bool vIsLoaded = false;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string _adUnitId)
        {
            vAdUnitId = _adUnitId;
        }

        // an ad unit id is all it needs
        public void LoadAd()
        {
            if (string.IsNullOrEmpty(vAdUnitId))
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
                return;
            }
            vIsLoaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return vIsLoaded;
        }

        public void Destroy()
        {
            vIsLoaded = false;
        }

        // a loaded ad opens, then closes; it is then used up
        public void Show()
        {
            if (!vIsLoaded)
            {
                return;
            }
            vIsLoaded = false;
            // Closes at once here; the real ad closes when the user dismisses it.
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
