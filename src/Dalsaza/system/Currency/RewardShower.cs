/*
 * Splits a reward into several flying tokens taken from a pool, released 0.05 seconds apart. While
 * enabled it registers itself with CurrencyManager, and it unregisters when disabled. Awake builds
 * the pool and hides every token.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Dalsaza.Tool.ObjectPool;
namespace Dalsaza.system.Currency
{
    public class RewardShower : MonoBehaviour
    {


        public ObjectPool<ItemRewardShower> pool;
        public void Awake()
        {
            pool.Init();
            pool.HideAll();
        }

        private void OnEnable()
        {
            if (CurrencyManager.Instance != null)
            {
                CurrencyManager.Instance.Setshower(this);
            }
        }
        private void OnDisable()
        {
            if (CurrencyManager.Instance != null)
            {
                CurrencyManager.Instance.RemoveShower();
            }
        }


        /// <summary>
        /// When false, the start point is treated as a world position and converted to screen space
        /// through the main camera. The target is passed on unchanged.
        /// </summary>
        public bool ui = true;
        internal void Show(CurrencyManager.CurrencyNeeded _value, string _category, string _item, Vector3 _startPos, Vector3 _position, int _count = 1)
        {
            StartCoroutine(DelayCall(_value, _category, _item, _startPos, _position, _count));
        }

        IEnumerator DelayCall(CurrencyManager.CurrencyNeeded _value, string _category, string _item, Vector3 _startPos, Vector3 _position, int _count = 1)
        {
            CurrencyManager.CurrencyNeeded reward = new CurrencyManager.CurrencyNeeded();
            // Each token carries an equal share: 100 split over 8 tokens credits 12.5 per token,
            // which makes 100 once all of them land.
            reward.count = _value.count / _count;
            reward.type = _value.type;
            for (int i = 0; i < _count; i++)
            {
                if (ui)
                {
                    pool.EmptyObject.Show(reward, _category, _item, _startPos, _position);
                }
                else
                {
                    pool.EmptyObject.Show(reward, _category, _item, Camera.main.WorldToScreenPoint(_startPos), _position);
                }
                yield return new WaitForSeconds(0.05f);
            }
        }

    }
}
