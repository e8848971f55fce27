/*
 * Enumerations for analytics events: ad actions, ad errors, ad formats, error severities,
 * progression states and resource flow directions. Each one starts at Undefined = 0, so a field
 * left at its default value reads as Undefined.
 */
namespace GameAnalyticsSDK
{
    public enum GAAdAction
    {
        Undefined = 0,
        Clicked = 1,
        Show = 2,
        FailedShow = 3,
        RewardReceived = 4,
        Request = 5,
        Loaded = 6
    }

    public enum GAAdError
    {
        Undefined = 0,
        Unknown = 1,
        Offline = 2,
        NoFill = 3,
        InternalError = 4,
        InvalidRequest = 5,
        UnableToPrecache = 6
    }

    public enum GAAdType
    {
        Undefined = 0,
        Video = 1,
        RewardedVideo = 2,
        Playable = 3,
        Interstitial = 4,
        OfferWall = 5,
        Banner = 6,
        AppOpen = 7
    }

    public enum GAErrorSeverity
    {
        Undefined = 0,
        Debug = 1,
        Info = 2,
        Warning = 3,
        Error = 4,
        Critical = 5
    }

    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start = 1,
        Complete = 2,
        Fail = 3
    }

    public enum GAResourceFlowType
    {
        Undefined = 0,
        /// <summary>
        /// Source marks resources gained and Sink marks resources spent.
        /// </summary>
        Source = 1,
        Sink = 2
    }
}
