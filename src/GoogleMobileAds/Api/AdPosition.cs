/*
 * Two banner positions: Top is zero and Bottom is one.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    }
}
