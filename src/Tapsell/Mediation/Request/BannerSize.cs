/*
 * Banner sizes that an ad request can ask for: a set of fixed formats and one adaptive option.
 */
namespace Tapsell.Mediation.Request
{
    public enum BannerSize
    {
        Banner30050,
        Banner32050,
        Banner320100,
        Banner250250,
        Banner300250,
        Banner46860,
        Banner72890,
        Banner160600,
        BannerAdaptive
    }
}
