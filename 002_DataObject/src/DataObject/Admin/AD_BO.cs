/*
 * Holds three string auto-properties named for app IDs, each null until set.
 */
namespace BO
{
    public class AD_BO
    {
        public string _App_ID{ set; get; }

        public string _App_BannerID { set; get; }
        
        public string _App_Interstitial_ID { set; get; }
    }
}
