/*
 * Declares the screen positions an ad can take and a gender value.
 */
using GoogleMobileAds.Common;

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

    public enum Gender
    {
        Unknown,
        Male,
        Female
    }

    
}
