// Stand-in for the Google Mobile Ads plug-in's AdSize: a plain replacement so the app's code runs outside Unity.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A banner size in density-independent pixels.
    /// </summary>
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }
}
