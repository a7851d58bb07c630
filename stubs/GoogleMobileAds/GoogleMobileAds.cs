// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): the classes that IBannerClient's signatures name.
// Nothing calls them, so they are empty.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize { }

    public class AdRequest { }

    public class AdFailedToLoadEventArgs : EventArgs { }
}
