/*
 * Callbacks for an ad request: OnSuccess receives the id of the ad to show, and OnFailure reports
 * that no ad was found.
 */
using System;

namespace Tapsell.Mediation.Request
{
    public interface IRequestListener
    {
        void OnSuccess(String adId);

        void OnFailure();
    }
}
