/*
 * Shows a row of currency amounts using pooled item views. Each Show call first hides every pooled
 * view and then fills free ones. Init must run before Show so that the pool exists.
 */
using RTLTMPro;
using Dalsaza.Tool.ObjectPool;
using UnityEngine;
using Dalsaza.Helper.Singleton;
using UnityEngine.UI;

namespace Dalsaza.system.Currency
{
    public class CurrencyGroupShower : MonoBehaviour
    {
        public ObjectPool<CurrencyGroupShower_Item> pool;



        public void Init()
        {
            pool.Init();
        }

        public void Show(CurrencyManager.CurrencyNeeded[] _currencies)
        {
            pool.HideAll();
            for (int i = 0, len = _currencies.Length; i < len; i++)
            {
                // Zero amounts are skipped, so an array of three entries with one zero shows two
                // items.
                if (_currencies[i].count != 0)
                {
                    pool.EmptyObject.Show(_currencies[i]);
                }
            }
        }

        public void Show(CurrencyManager.CurrencyNeeded _currencies)
        {
            pool.HideAll();
            pool.EmptyObject.Show(_currencies);
        }
    }
}
