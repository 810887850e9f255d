// Stand-in for the Google Mobile Ads plug-in's AdPosition: a plain replacement so the app's code runs outside Unity.
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
