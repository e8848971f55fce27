/*
 * Asset that rewrites an UpgradeData's levels from formulas. UpdateData sets level i's price to
 * priceFormule at i, in the currency of typePrice, and sets value j of level i to formules[j] at
 * i. It writes into the existing arrays, so formules needs an entry for every value index a level
 * has.
 */
using BreakInfinity;
using Dalsaza.system.Currency;
using System;
using UnityEngine;

namespace Dalsaza.Tool.Upgrade
{
    [CreateAssetMenu(fileName = "Set Data", menuName = "Dalsaza/Tool/Set Data Upgrade", order = 1)]
    public class UpgradeSetData : ScriptableObject
    {
        #region Value
        public UpgradeData data;
        [Header("-> Price")]

        public CurrencyManager.CurrencyName typePrice;
        public Formule priceFormule;

        [Header("-> Value")]
        public Formule[] formules;
        #endregion

        #region Duplicate

        public void UpdateData()
        {
            for (int i = 0; i < data.levels.Length; i++)
            {
                data.levels[i].price = new CurrencyManager.CurrencyNeeded
                {
                    type = typePrice.type,
                    count = priceFormule.GetValue(i),
                };
                for (int j = 0; j < data.levels[i].values.Length; j++)
                {
                    data.levels[i].values[j].value = formules[j].GetValue(i);
                }

            }
        }
        #endregion
        [Serializable]
        public class Formule
        {
            public bool geometricFormule;
            public bool roundUp;
            public BigDouble a = 1, b = 1;
            /// <summary>
            /// Shifts the index: at the default -1, level 1 gets exactly a in both modes.
            /// </summary>
            public int pivotIndex = -1;
            /// <summary>
            /// Geometric gives a times b to the power (i + pivot); linear gives a + b times (i +
            /// pivot). With a=10, b=2 and pivot -1, geometric gives 5 at level 0 and 20 at level 2,
            /// and linear gives 8 and 12.
            /// </summary>
            public BigDouble GetValue(int _index)
            {
                if (geometricFormule)
                {

                    if (roundUp)
                    {
                        // Ceiling makes whole numbers, so 5.5 becomes 6.
                        return BigDouble.Ceiling(a * BigDouble.Pow(b, _index + pivotIndex));
                    }
                    else
                    {
                        return (a * BigDouble.Pow(b, _index + pivotIndex));

                    }
                }
                else
                {
                    if (roundUp)
                    {
                        return BigDouble.Ceiling(a + b * (_index + pivotIndex));
                    }
                    else
                    {
                        return (a + b * (_index + pivotIndex));

                    }
                }

            }
            private int RoundUp(float _number)
            {
                if (_number > (int)_number)
                {
                    return ((int)_number) + 1;
                }
                else
                {
                    return (int)_number;
                }
            }
        }
    }
}
