// Stand-in for the Google Mobile Ads plug-in's AdRequest: a plain replacement so the app's code runs outside Unity.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An ad request; it carries nothing here.
    /// </summary>
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
