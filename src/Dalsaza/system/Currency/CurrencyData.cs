/*
 * Holds each currency's icon, starting amount and live balance in one asset. Each balance is saved
 * as two strings, a mantissa and an exponent, keyed by the currency's name. Init loads a balance,
 * or seeds it from the starting amount. UseCurrency and AddCurrency change the balance, and then
 * SetAllCount notifies subscribers and saves at once. Display objects register through AddShower,
 * which also records on-screen Transforms that LastShower hands back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using GameAnalyticsSDK;
using BreakInfinity;
using CodeStage.AntiCheat.ObscuredTypes;


namespace Dalsaza.system.Currency
{
    [CreateAssetMenu(menuName = "Dalsaza/Currency/Data", fileName = "CurrencyData")]
    public class CurrencyData : ScriptableObject
    {

        public Currency[] currencies;

        [System.Serializable]
        public class Currency
        {
            public string name;
            public Sprite icon;

            /// <summary>
            /// The starting balance is used only when no saved mantissa exists for this currency's
            /// name.
            /// </summary>
            [SerializeField] BigDouble firstCount;
            [SerializeField] public BigDouble nowCount;
            [SerializeField] UnityEvent noCurrency;
            /// <summary>
            /// Multicast callback that receives the new balance after every use or add. AddShower
            /// and AddAction subscribe to it, and RemoveShower unsubscribes.
            /// </summary>
            System.Action<BigDouble> changeValueEvents;

            public string msg;
            /// <summary>
            /// Set whenever a registration leaves exactly one shower in the list. LastShower
            /// returns it once the list is empty again.
            /// </summary>
            Transform last;
            /// <summary>
            /// When false, both use and add clamp the balance at zero. The default of true lets it
            /// drop below zero.
            /// </summary>
            public bool allowNegative = true;
            #region ZiCount

            public void ShowBuy()
            {
                noCurrency?.Invoke();
            }
            /// <summary>
            /// Passes when the balance is at least the amount, so equality counts: with 50 held,
            /// asking for 50 returns true. On failure it fires the noCurrency event unless the flag
            /// is false.
            /// </summary>
            public bool ChekCount(BigDouble _count, bool _callNoCureency = true)
            {

                if (nowCount >= _count)
                {
                    return true;
                }

                if (_callNoCureency)
                    ShowBuy();

                return false;
            }
            public BigDouble GetValue()
            {
                return nowCount;
            }
            public void Init()
            {
                // If the mantissa key returns the supplied default, nothing has been saved yet, so
                // the starting amount is used and written back immediately.
                if ((Data.instance.GetString("currencyMantissa_" + name, "")) == string.Empty)
                {
                    nowCount = firstCount;
                    Save();
                }
                else
                {
                    // Save always writes the mantissa and exponent as a pair. Parse throws if
                    // either string is not a number in the invariant format.
                    double mantissa = double.Parse(Data.instance.GetString("currencyMantissa_" + name, ""), CultureInfo.InvariantCulture);
                    long exponent = long.Parse(Data.instance.GetString("currencyExponen_" + name, ""), CultureInfo.InvariantCulture);

                    // Rebuilding from both parts lets values beyond double's range survive a round
                    // trip; for example, mantissa 1.5 and exponent 400 restore 1.5e400.
                    nowCount = new BigDouble(mantissa, exponent);
                }
            }
            public void Save()
            {
                // Written and read in the invariant culture, so a save reads the same under any locale.
                Data.instance.SetString("currencyMantissa_" + name, nowCount.Mantissa.ToString(CultureInfo.InvariantCulture));
                Data.instance.SetString("currencyExponen_" + name, nowCount.Exponent.ToString(CultureInfo.InvariantCulture));
            }

            /// <summary>
            /// Subtracts without checking the balance. With allowNegative false, spending 80 out of
            /// 50 leaves 0; otherwise it leaves -30.
            /// </summary>
            public void UseCurrency(BigDouble _count, string _category, string _item)
            {
                nowCount -= _count;
                if (!allowNegative)
                {
                    if (nowCount < 0)
                    {
                        nowCount = 0;
                    }
                }

                SetAllCount();

                // Analytics fire only for a positive amount with a non-empty category. The amount
                // goes through ToInt before the float cast.
                if (_count > 0 && _category != string.Empty)
                {
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, name, (float)_count.ToInt(), _category, _item);
                    Debug.Log("Sink" + name + "_" + _category + "_" + _item);
                }
            }
            public void AddCurrency(BigDouble _count, string _category, string _item)
            {
                // Adding a negative amount can lower the balance, so the same zero clamp applies
                // here.
                nowCount += _count;

                if (!allowNegative)
                {
                    if (nowCount < 0)
                    {
                        nowCount = 0;
                    }
                }

                SetAllCount();

                if (_count > 0 && _category != string.Empty)
                {
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, name, (float)_count.ToInt(), _category, _item);
                    Debug.Log("Source" + name + "_" + _category + "_" + _item);
                }
            }
            public BigDouble CountCurrency()
            {
                return nowCount;
            }
            /// <summary>
            /// Listeners see the new balance before it is saved, and every change writes both save
            /// keys.
            /// </summary>
            void SetAllCount()
            {
                if (changeValueEvents != null)
                {
                    changeValueEvents(nowCount);
                }

                Save();

            }

            /// <summary>
            /// Registered display Transforms in the order they were added; the newest sits at the
            /// end.
            /// </summary>
            List<Transform> showers = new List<Transform>();
            /// <summary>
            /// A null Transform still subscribes the callback but adds nothing to the list.
            /// </summary>
            public void AddShower(Action<BigDouble> _event,Transform _shower)
            {
                if(_shower != null)
                {
                    showers.Add(_shower);
                    if(showers.Count == 1)
                    {
                        last = _shower;
                    }
                }

                changeValueEvents += _event;
            }

            public void AddAction(Action<BigDouble> _event)
            {
                changeValueEvents += _event;
            }


            public void RemoveShower(Action<BigDouble> _event,Transform _shower)
            {

                // If the Transform was never added, the list is unchanged; the callback is
                // unsubscribed either way.
                showers.Remove(_shower);
                changeValueEvents -= _event;
            }
            public int GetValueInt()
            {
                return nowCount.ToInt();
            }
            /// <summary>
            /// Returns the newest registered Transform. When none remain it returns last, which is
            /// null if no non-null Transform was ever added.
            /// </summary>
            public Transform LastShower
            {
                get
                {
                    if (showers.Count == 0)
                    {
                        return last;
                    }
                    else
                    {
                        return showers[showers.Count - 1];
                    }
                }
            }
            #endregion
        }

    }
}
