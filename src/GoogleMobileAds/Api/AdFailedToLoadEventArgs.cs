/*
 * Event arguments that carry a settable Message string when an ad fails to load.
 */
using System;
namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs()
        {
        }
        public string Message { get; set; }
    }
}
