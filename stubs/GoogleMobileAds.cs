// Stand-in for the GoogleMobileAds.Api types that src/ChartboostSDK/ConsoliAdsBase.cs names in its interfaces.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize { }

    public class AdPosition { }

    public class AdRequest { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
