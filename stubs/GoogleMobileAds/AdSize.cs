// Stand-in for Google Mobile Ads' AdSize: the banner size.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }
}
