/*
 * Central store for every in-game currency, kept as an array in the CurrencyData asset. A currency
 * is found either by name, with a linear search, or by index, where a SpecialData.NameCurrency
 * value cast to int is the array index. The static Instance finds the component in the scene on
 * first use and runs its Awake, so the currencies are initialized before any call. Check, use, add
 * and count requests go to the matching currency entry. Adds can instead go through a RewardShower
 * that animates the gain toward the currency's last registered display. The nested CurrencyNeeded
 * and CurrencyName types read the same static instance.
 */
namespace Dalsaza.system.Currency
{
    using System;
    using BreakInfinity;
    using Newtonsoft.Json;
    using UnityEngine;

    /// <summary>
    /// this is Moneny manager on this game
    /// </summary>
    public class CurrencyManager : MonoBehaviour
    {

#region Variables And Property

        /// <summary>
        /// Becomes true after the first lookup in Instance; nothing here resets it, so later reads
        /// return the cached instance.
        /// </summary>
        private static bool init;
        /// <summary>
        /// Assigned by both Instance and Awake. The nested types read it directly, so one of them
        /// must have run first.
        /// </summary>
        private static CurrencyManager instance;

        public CurrencyData data;

        /// <summary>
        /// Count of currencies cached in Awake. Every bounds check and name search uses it, so it
        /// reflects the array as it was at Awake.
        /// </summary>
        private int length;

        /// <summary>
        /// Latch: once a shower is set, Setshower ignores any other until RemoveShower clears it.
        /// </summary>
        private bool setShower;
        private RewardShower shower;

        /// <summary>
        /// Holds the target transform for the most recent animated add.
        /// </summary>
        private Transform cashtr;

        /// <summary>
        /// instance of this class
        /// </summary>
        public static CurrencyManager Instance
        {
            // A CurrencyManager must exist in the scene. The true argument lets the search include
            // inactive objects. Awake is called here so the data is ready even if Unity has not
            // awakened the object yet; when Unity does call it too, Awake runs twice and
            // initializes every currency again.
            get
            {
                if (!init)
                {
                    instance = FindObjectOfType<CurrencyManager>(true);
                    instance.Awake();
                    init = true;
                }

                return instance;
            }
        }

#endregion

#region Main Function

        /// <summary>
        /// Public so Instance can call it. It initializes each currency entry, then looks for a
        /// RewardShower in the scene if none has been set.
        /// </summary>
        public void Awake()
        {
            instance = this;
            length = data.currencies.Length;

            for (int i = 0; i < length; i++)
            {
                data.currencies[i].Init();
            }

            if (!setShower)
            {
                // If no RewardShower is found, setShower stays false, and animated adds fall back
                // to immediate adds.
                Setshower(FindObjectOfType<RewardShower>(true));
            }
        }

        private void OnApplicationPause(bool focus)
        { }

        /// <summary>
        /// Set Reward Shower
        /// </summary>
        public void Setshower(RewardShower _shower)
        {
            // The first non-null shower wins; a null argument leaves the state unchanged.
            if (setShower == false && _shower != null)
            {
                shower = _shower;
                setShower = true;
            }
        }

        public void RemoveShower()
        {
            shower = null;
            setShower = false;
        }
#endregion

#region Chek Count

        /// <summary>
        /// chek we can use or not
        /// </summary>
        public bool ChekCount(string _name, int _count)
        {
            // Returns the answer for the first currency with that name; an unknown name gives
            // false.
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    return (data.currencies[i].ChekCount(_count));
                }
            }
            return false;
        }

        public bool ChekCount(int _index, int _count)
        {
            // An index at or past the currency count returns false instead of reaching the array.
            if (_index >= length)
                return false;

            return (data.currencies[_index].ChekCount(_count));
        }

        public bool ChekCount(int _index, int _count, bool _showNoCurrency)
        {
            if (_index >= length)
                return false;

            // Passes the caller's flag on to the entry's own check, unlike the two-argument
            // overload.
            return (data.currencies[_index].ChekCount(_count, _showNoCurrency));
        }

        /// <summary>
        /// Chek we can use or not
        /// </summary>
        public bool ChekCount(CurrencyNeeded _needed, bool _callNoCurrency = true)
        {
            // The count is cast to the enum for the comparison, so a type whose value is at or
            // past the number of currencies reports false.
            if (_needed.type >= (SpecialData.NameCurrency)length)
                return false;

            return data.currencies[(int)_needed.type].ChekCount(_needed.count, _callNoCurrency);
        }
        /// <summary>
        /// All-or-nothing check that passes false for the flag on every item and stops at the first
        /// shortfall; an empty array gives true.
        /// </summary>
        public bool ChekCount(CurrencyNeeded[] _needed)
        {
            for (int i = _needed.Length-1; i >= 0; i--)
            {
                if (!ChekCount(_needed[i], false))
                    return false;
            }

            return true;
        }

        #endregion

#region UseCurrency

        /// <summary>
        /// An unknown name does nothing, and only the first currency with that name is charged.
        /// </summary>
        public void UseCurrency(string _name, BigDouble _count, string _category, string _item)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    data.currencies[i].UseCurrency(_count, _category, _item);
                    break;
                }
            }
        }

        /// <summary>
        /// A type outside the array is ignored, with no charge and no error.
        /// </summary>
        public void UseCurrency(CurrencyNeeded _neded, string _category, string _item)
        {
            if (_neded.type >= (SpecialData.NameCurrency)length)
                return;

            data.currencies[(int)_neded.type].UseCurrency(_neded.count, _category, _item);
        }

        public void UseCurrency(int _index, BigDouble _count, string _category, string _item)
        {
            // No bounds check in this overload or the CurrencyName one below, unlike the
            // CurrencyNeeded overload.
            data.currencies[_index].UseCurrency(_count, _category, _item);
        }

        public void UseCurrency(CurrencyName _name, BigDouble _value, string _category, string _item)
        {
            data.currencies[(int)_name.type].UseCurrency(_value, _category, _item);
        }

        #endregion

#region Add Currency

        /// <summary>
        /// Logs an error when no currency has that name, and nothing is added.
        /// </summary>
        public void AddCurrency(string _name, int _count, string _category, string _item)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    data.currencies[i].AddCurrency(_count, _category, _item);
                    return;
                }
            }
            Debug.LogError("not Found");
        }

        /// <summary>
        /// Adds each entry in order with no bounds check; an empty array adds nothing.
        /// </summary>
        public void AddCurrency(CurrencyNeeded[] _neded, string _category, string _item)
        {
            for (int i = 0, l = _neded.Length; i < l; i++)
            {
                data.currencies[(int)_neded[i].type].AddCurrency(_neded[i].count, _category, _item);
            }
        }

        public void AddCurrency(int _index, int _count, string _category, string _item)
        {
            data.currencies[_index].AddCurrency(_count, _category, _item);
        }

        public void AddCurrency(CurrencyName _name,int _value, string _category, string _item)
        {
            data.currencies[(int)_name.type].AddCurrency(_value, _category, _item);
        }

        public void AddCurrency(CurrencyNeeded _needed, string _category, string _item)
        {
            data.currencies[(int)_needed.type].AddCurrency(_needed.count, _category, _item);
        }
        #endregion

#region Add Currency With Shower

        /// <summary>
        /// Animates each entry separately from the same start position, passing the same _count to
        /// each.
        /// </summary>
        public void AddCurrency(CurrencyNeeded[] _value, Vector3 _startPos, string _category, string _item, int _count = 1)
        {
            for (int i = 0, l = _value.Length; i < l; i++)
            {
                AddCurrency(_value[i], _startPos, _category, _item, _count);
            }
        }

        /// <summary>
        /// Falls back to an immediate add with no animation when the amount is zero or less, when
        /// no shower is set, or when the currency has no display transform. Otherwise only
        /// shower.Show is called, and no add happens in this method.
        /// </summary>
        public void AddCurrency(CurrencyNeeded _value, Vector3 _startPos, string _category, string _item, int _count = 1)
        {
            // For example, a count of 0 or -5 is applied at once, with nothing shown.
            if (_value.count <= 0)
            {
                data.currencies[(int)_value.type].AddCurrency(_value.count, _category, _item);
                return;
            }
            if (!setShower)
            {
                data.currencies[(int)_value.type].AddCurrency(_value.count, _category, _item);
                Debug.LogError("Not set Shower");
                return;
            }

            // Uses the currency's last registered display as the end point of the animation.
            cashtr = _value.GetLastShower;
            if (cashtr == null)
            {
                data.currencies[(int)_value.type].AddCurrency(_value.count, _category, _item);
                Debug.LogError("Not Found Shower");
                return;
            }

            shower.Show(_value, _category, _item, _startPos, cashtr.position, _count);
        }
#endregion

#region GetValue
        /// <summary>
        /// An unknown name returns 0, the same value as an empty balance.
        /// </summary>
        public BigDouble CountCurrency(string _name)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    return data.currencies[i].CountCurrency();
                }
            }
            return 0;
        }

        public BigDouble CountCurrency(CurrencyNeeded _neded)
        {
            // A type outside the array returns 0 instead of throwing.
            if (_neded.type >= (SpecialData.NameCurrency)length)
                return 0;

            return data.currencies[(int)_neded.type].CountCurrency();
        }

        public BigDouble CountCurrency(CurrencyName _neded)
        {
            if (_neded.type >= (SpecialData.NameCurrency)length)
                return 0;

            return data.currencies[(int)_neded.type].CountCurrency();
        }

        public BigDouble CountCurrency(int _index)
        {
            return data.currencies[_index].CountCurrency();
        }

        /// <summary>
        /// Returns null when no currency has that name, so callers must check the result.
        /// </summary>
        public CurrencyData.Currency GetCurrency(string _name)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    return data.currencies[i];
                }
            }
            return null;
        }

        public CurrencyData.Currency GetCurrency(CurrencyNeeded _neded)
        {
            // A type outside the array returns null.
            if (_neded.type >= (SpecialData.NameCurrency)length)
                return null;

            return data.currencies[(int)_neded.type];
        }

        public CurrencyData.Currency GetCurrency(CurrencyName _neded)
        {
            if (_neded.type >= (SpecialData.NameCurrency)length)
                return null;

            return data.currencies[(int)_neded.type];
        }

        public void ShowNoCurrencyEvent(SpecialData.NameCurrency _neded)
        {
            // A type outside the array is ignored.
            if (_neded >= (SpecialData.NameCurrency)length)
                return;

            data.currencies[(int)_neded].ShowBuy();
        }

        public CurrencyData.Currency GetCurrency(int _index)
        {
            return data.currencies[_index];
        }

        /// <summary>
        /// Registers a value callback, and optionally its display transform, on the currency.
        /// CurrencyShowerController pairs this with RemoveEvent, passing the same delegate and
        /// transform.
        /// </summary>
        public void AddEvent(SpecialData.NameCurrency _index,Action<BigDouble> _event, Transform _tr = null)
        {
            data.currencies[(int)_index].AddShower(_event, _tr);
        }

        public void RemoveEvent(SpecialData.NameCurrency _index, Action<BigDouble> _event, Transform _tr)
        {
            data.currencies[(int)_index].RemoveShower(_event, _tr);
        }
#endregion

#region SubClasses

        /// <summary>
        /// Serializable pair of a currency type and an amount, used for costs and rewards. Its
        /// helpers go through the static instance, so the manager must be set up and type must be a
        /// valid index.
        /// </summary>
        [Serializable]
        public class CurrencyNeeded
        {
            public SpecialData.NameCurrency type;
            public BigDouble count;

            /// <summary>
            /// Lets the caller choose the flag passed to the entry's check; Available uses the
            /// entry's default.
            /// </summary>
            public bool Chek(bool _callNoEvent = true)
            {
                return instance.data.currencies[(int)type].ChekCount(count, _callNoEvent);
            }

            public bool Available
            {
                get
                {
                    return instance.data.currencies[(int)type].ChekCount(count);
                }
            }

            /// <summary>
            /// Charges only when Available is true; on a shortfall it returns false and changes
            /// nothing.
            /// </summary>
            public bool Use(string _category, string _item)
            {
                if (Available)
                {
                    instance.data.currencies[(int)type].UseCurrency(count, _category, _item);
                    return true;
                }
                else
                {
                    return false;
                }
            }

            public BigDouble nowValue
            {
                get
                {
                    return instance.data.currencies[(int)type].nowCount;
                }
            }

            public Sprite GetSprite
            {
                get
                {
                    // GetSprite and GetLastShower return null when no manager is set, while Chek,
                    // Available, Use and nowValue read instance without that check.
                    if (instance == null)
                        return null;

                    return instance.data.currencies[(int)type].icon;
                }
            }

            public Transform GetLastShower
            {
                get
                {
                    if (instance == null)
                        return null;

                    return instance.data.currencies[(int)type].LastShower;
                }
            }
        }

        /// <summary>
        /// Type-only handle for code that reads a balance, icon or display without needing an
        /// amount.
        /// </summary>
        [Serializable]
        public class CurrencyName
        {
            public SpecialData.NameCurrency type;
            public BigDouble nowValue
            {
                get
                {
                    return instance.data.currencies[(int)type].nowCount;
                }
            }

            public Sprite GetSprite
            {
                get
                {
                    if (instance == null)
                        return null;

                    return instance.data.currencies[(int)type].icon;
                }
            }

            public Transform GetLastShower
            {
                get
                {
                    if (instance == null)
                        return null;

                    return instance.data.currencies[(int)type].LastShower;
                }
            }
        }


#endregion
    }
}
