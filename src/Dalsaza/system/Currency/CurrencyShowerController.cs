/*
 * UI label that follows one currency's balance and eases toward each new value. On enable it
 * registers UpdateValue with the manager and shows the current value at once. On disable it
 * unregisters, using the same delegate and transform. UpdateValue sets a target and a per-frame
 * step, and LateUpdate adds that step each frame until the remaining gap is smaller than one step,
 * then snaps to the target.
 */
namespace Dalsaza.system.Currency
{
    using BreakInfinity;
    using UnityEngine;
    using TMPro;
    using RTLTMPro;

    /// <summary>
    /// this class show our currency
    /// </summary>
    public class CurrencyShowerController : MonoBehaviour
    {
        BigDouble nowCount = 0;
        bool set;

        /// <summary>
        /// Rough duration in seconds of the easing toward a new value.
        /// </summary>
        public float time = 2;

        /// <summary>
        /// this target we gose to them
        /// </summary>
        BigDouble targetCount;
        BigDouble speed;

        public CurrencyManager.CurrencyName currency;
        public RTLTextMeshPro shower_Txt;

        private void OnEnable()
        {
            CurrencyManager.Instance.AddEvent(currency.type, UpdateValue, transform);
            //show value fist data for more speed
            Init(CurrencyManager.Instance.GetCurrency(currency).GetValue());
        }

        private void OnDisable()
        {
            CurrencyManager.Instance.RemoveEvent(currency.type, UpdateValue, transform);
        }

        public void Init(BigDouble _value)
        {
            nowCount = targetCount = _value;
            shower_Txt.text = nowCount.FormatCashInt();
        }

        /// <summary>
        /// Update Value
        /// </summary>
        private void UpdateValue(BigDouble _value)
        {
            // Values under 5 skip the easing and are shown at once.
            if(_value < 5)
            {
                Init(_value);
                return;
            }
            set = true;
            this.targetCount = _value;
            // The step uses the deltaTime of the frame in which the change arrives and the gap
            // from the value shown now. Going from 100 to 300 with time 2 at 0.02 s per frame
            // gives 2 per frame, over about 100 frames.
            speed = Time.deltaTime * ((targetCount - nowCount)/ time);
        }

        /// <summary>
        /// change Data smoth and end 
        /// </summary>
        private void LateUpdate()
        {
            if (set)
            {
                // Comparing magnitudes makes the snap work for both rising and falling targets.
                if (BigDouble.Abs(targetCount - nowCount) < BigDouble.Abs(speed))
                {
                    set = false;
                    nowCount = targetCount;
                }
                else
                {
                    nowCount += speed;
                }

                shower_Txt.text = nowCount.FormatCashInt();
            }
        }
    }
}
