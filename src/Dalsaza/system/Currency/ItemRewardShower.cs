/*
 * Animates one reward token across the screen and credits its amount when it lands. Show places
 * the token, stores the reward and its analytics labels, and picks a random first waypoint. Move
 * runs every LateUpdate: it lerps to the waypoint over time1 seconds, then to the final target
 * over time2 seconds. On arrival it adds the currency, hides the token and vibrates.
 */
using System;
using TMPro;
using UnityEngine;
using Dalsaza.Helper.Singleton;
using Dalsaza.Tool.ObjectPool;
using UnityEngine.UI;
using RTLTMPro;
namespace Dalsaza.system.Currency
{
    public class ItemRewardShower : MonoBehaviour, ObjectPoolInterface
    {
        public RTLTextMeshPro count_txt;
        public Image icon_img;
        CurrencyManager.CurrencyNeeded reward;

        public Vector2 target1;
        public Vector2 target2;

        public float time1 = 1;
        public float time2 = 5;

        /// <summary>
        /// Range for the random factor applied along the start-to-target vector when placing the
        /// first waypoint. Negative values place the waypoint behind the start, away from the
        /// target.
        /// </summary>
        public Vector2 zarib = new Vector2(-0.5f, -0.05f);

        public string category;
        public string item;
        private void LateUpdate()
        {
            Move();
        }

        public bool firstTarget;
        public void Show(CurrencyManager.CurrencyNeeded _currency, string _category, string _item, Vector2 _startPos, Vector2 _target)
        {
            transform.position = _startPos;
            cashPos = _startPos;
            reward = _currency;
            icon_img.sprite = reward.GetSprite;

            count_txt.text = reward.count.ToString();
            target2 = _target;
            category = _category;
            item = _item;
            gameObject.SetActive(true);

            // Example: start (0,0), target (100,200) and factor -0.3 give a waypoint of (-30,-60).
            // The x and y axes draw separate factors.
            target1.x = _startPos.x + (target2 - _startPos).x * UnityEngine.Random.Range(zarib.x, zarib.y);
            target1.y = _startPos.y + (target2 - _startPos).y * UnityEngine.Random.Range(zarib.x, zarib.y);

            firstTarget = true;

            // Resetting the timer restarts the animation when a pooled token is reused.
            timeCash = 0f;
        }

        public bool GetState()
        {
            return gameObject.activeSelf;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
        float timeCash = 0f;
        Vector3 cashPos;
        void Move()
        {
            if (firstTarget)
            {
                transform.position = Vector3.Lerp(cashPos, target1, timeCash / time1);
                if (timeCash >= time1)
                {
                    firstTarget = false;
                    timeCash = 0f;
                    cashPos = target1;
                }
            }
            else
            {
                transform.position = Vector3.Lerp(cashPos, target2, timeCash / time2);
                if (timeCash >= time2)
                {
                    // The currency is credited only here, so a token hidden before it arrives
                    // grants nothing.
                    CurrencyManager.Instance.AddCurrency(reward, category, item);
                    Hide();
                    timeCash = 0f;
                    GameManager.Vibrate(1);
                }
            }
            // Time advances after the lerp, so the first frame draws at the start position. Lerp
            // clamps t, so overshooting the duration stops at the target.
            timeCash += Time.deltaTime;
        }
    }
}
