/*
 * Listener callbacks for a shown ad, layered by kind of ad. Every ad reports impression, click and
 * failure; closable ads add a close callback with a completion state; rewarded ads add the reward.
 */
namespace Tapsell.Mediation.Show
{
    public interface IAdStateListener
    {
        void OnAdImpression();

        void OnAdClicked();

        void OnAdFailed(string message);

        public interface IClosableAd : IAdStateListener
        {
            void OnAdClosed(ShowCompletionState completionState);
        }

        public interface IRewarded : IClosableAd, IAdStateListener
        {
            void OnRewarded();
        }
    }
}
