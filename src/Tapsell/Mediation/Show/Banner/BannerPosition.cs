/*
 * Places where a banner can be anchored: top, bottom, or one of the four corners.
 */
namespace Tapsell.Mediation.Show.Banner
{
    public enum BannerPosition
    {
        Top,
        Bottom,
           TopLeft,
           TopRight,
           BottomLeft,
           BottomRight
    }
}
