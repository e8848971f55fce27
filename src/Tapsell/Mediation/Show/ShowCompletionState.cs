/*
 * How a shown ad ended, passed to the close callback of closable ads.
 */
namespace Tapsell.Mediation.Show
{
    public enum ShowCompletionState
    {
        Completed,
        Skipped,
        Unknown
    }
}
