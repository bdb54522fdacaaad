// Plain stand-in for the ad service: no ad network is reached and no banner is ever shown, so
// hiding it has nothing to do.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static class Banner
        {
            public static void Hide()
            {
            }
        }
    }
}
