/*
 * Callbacks for the four possible outcomes of the iOS App Tracking Transparency authorization
 * request.
 */
namespace GameAnalyticsSDK
{
    public interface IGameAnalyticsATTListener
    {
        void GameAnalyticsATTListenerNotDetermined();

        void GameAnalyticsATTListenerRestricted();

        void GameAnalyticsATTListenerDenied();

        void GameAnalyticsATTListenerAuthorized();
    }
}
