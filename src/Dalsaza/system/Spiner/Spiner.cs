/*
 * Runs a prize wheel with a three-state cycle. In Ready the spin is free, and afterwards the wheel
 * moves to SeeFree and restarts its timer. In SeeFree a spin needs a rewarded video first, and
 * after it SeeAds keeps the button disabled. Ready, registered as the timer's callback, makes the
 * next spin free again. A spin picks a package by weighted chance and aims several turns past that
 * package's segment. LateUpdate then turns the rotor along an animation curve, pays the reward at
 * the end and advances the state, which is saved under the object's name.
 */
using Dalsaza.Tool.Timer;
using Dalsaza.system.Ads;
using Dalsaza.system.Currency;
using RTLTMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameAnalyticsSDK;

namespace Dalsaza.system.Spiner
{
    public class Spiner : MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// True while the wheel panel is open; SpinerBtn reads it to stop driving the timer.
        /// </summary>
        [HideInInspector]
        public bool show;
        public State state;
        [Header("-> UI")]
        public ItemSpiner[] showers;
        public Button spin_btn;
        public Button hide_btn;
        public RTLTextMeshPro spinBtn_txt;
        public RTLTextMeshPro title_txt;
        public Animator aniArrow;
        public Animator aniLigth;

        [Header("-> Timer")]
        public Timer timer;
        [Header("-> Data")]
        public package[] packages;
        public Transform roter;
        public AnimationCurve curveSpeed;
        public float time = 4;
        public bool rolling;
        /// <summary>
        /// targetDegree is the final angle, nowDegree the current one, cashTime the elapsed spin
        /// time, cashDegree the angle of the last arrow tick, index the chosen package and length
        /// the package count.
        /// </summary>
        private float targetDegree;
        private float nowDegree;
        private float cashTime;
        private int length;
        private float cashDegree;
        private int index;
        public Ads_Video video;
        public AudioSource audio;
        #endregion
        #region SubClass
        
        [System.Serializable]
        public class package
        {
            public string name;
            public int Chance = 10;
            public CurrencyManager.CurrencyNeeded reward;
            public float degree;
        }

        /// <summary>
        /// States are saved as their int position, so reordering them changes what saved values
        /// mean.
        /// </summary>
        public enum State
        {
            Ready,
            SeeFree,
            SeeAds
        }

        #endregion
        #region MonoBehaviour

        void Start()
        {
            // showers needs at least as many entries as packages, since each package is paired
            // with the shower at its index and takes its degree from that shower's negated z
            // rotation.
            length = packages.Length;
            for (int i = 0; i < length; i++)
            {
                showers[i].Show(packages[i]);
                packages[i].degree = -showers[i].transform.eulerAngles.z;
            }
        }


        public void Init()
        {
            // The stored int picks the enum value by position; with no saved entry the default 0
            // gives Ready.
            state = (State)System.Enum.GetValues(state.GetType()).GetValue(Data.instance.GetInt("SpinState" + name, 0));
            spin_btn.onClick.RemoveAllListeners();
            spin_btn.onClick.AddListener(CallSpin);
            hide_btn.onClick.RemoveAllListeners();
            hide_btn.onClick.AddListener(Hide);
            SetInformation();
            timer.Init(Ready);
            video.Init();
        }
        void LateUpdate()
        {
            Roolling();
            UpdateInformation();
        }

        #endregion
        #region Functions

        public void Show()
        {
            gameObject.SetActive(true);
            aniLigth.SetBool("Show",false);
            show = true; 
            GameAnalytics.NewDesignEvent("Spiner:Show");            
        }
        public void Hide()
        {
            show = false;
            gameObject.SetActive(false);
            GameAnalytics.NewDesignEvent("Spiner:Hide");
        }

        public void CallSpin(){
            switch (state)
            {
                case State.Ready: 
                Spin();
                    GameAnalytics.NewDesignEvent("Spiner:Spin");
                break;
                case State.SeeFree:
                // Spin runs only on the video's success path; the two other outcomes go to
                // OnCancel, which changes nothing. There is no SeeAds case, so a click in that
                // state does nothing.
                video.ShowVideo(Spin, OnCancel, OnCancel);
                GameAnalytics.NewDesignEvent("Spiner:SpinVideo");
                    break;
            }
        }

        public void OnCancel()
        {
            
        }


        [ContextMenu("test Roll")]
        public void Spin()
        {
            // The button stays off through the spin; SetInformation sets it again once the reward
            // advances the state.
            spin_btn.interactable = false;
            print("Spin");
            rolling = true;
            int chance = 0;
            for (int i = 0; i < length; i++)
            {
                chance += packages[i].Chance;
            }
            // Weighted pick: a roll in [1,total] is reduced by each Chance until it is no longer
            // positive, so each package gets as many rolls as its Chance. With chances 10,10,10 a
            // roll of 15 picks index 1.
            chance = Random.Range(1, chance + 1);
            index = 0;
            for (int i = 0; i < length; i++)
            {
                if (chance > 0)
                {
                    index = i;
                    chance -= packages[i].Chance;
                }
            }
            // The rotor is first placed at the angle where the last spin stopped.
            roter.eulerAngles = new Vector3(0, 0, nowDegree);
            // When the 0..9 roll is above 5 (four values in ten), the offset is -23..-11 degrees;
            // otherwise it is 10..22.
            targetDegree = packages[index].degree + (Random.Range(0, 10) > 5 ? Random.Range(-23, -10) : Random.Range(10, 23));
            // For example, degree -90, an offset of 15 and 8 turns give -75 + 2880 = 2805.
            targetDegree += 360 * Random.Range(7, 10);
            // Roolling lerps from 0, so the angle and time restart at zero. A cashDegree of -22
            // makes the first arrow tick when the rotor passes 23 degrees.
            nowDegree = 0;
            cashTime = 0;
            cashDegree = -22;
            aniLigth.SetBool("Show",true);
        }

        private void SetInformation()
        {
            switch (state)
            {
                case State.Ready:
                    spin_btn.interactable = true;
                    spinBtn_txt.text = "آماده";
                    title_txt.text = "آماده چرخوندن";
                    break;
                case State.SeeFree:
                    spin_btn.interactable = true;
                    spinBtn_txt.text = "ویدیو ببین";
                    title_txt.text = "";
                    break;
                case State.SeeAds:
                    spin_btn.interactable = false;
                    spinBtn_txt.text = "صبر کن";
                    title_txt.text = "";
                    break;
            }
        }

        void UpdateInformation()
        {
            // In the waiting states the title shows the timer's remaining time on every frame.
            switch (state)
            {
                case State.SeeFree:
                title_txt.text = timer.TimeRemindStr;
                break;
                case State.SeeAds:
                title_txt.text = timer.TimeRemindStr;
                break;
            }
        }

        /// <summary>
        /// Ready moves to SeeFree and restarts the timer, while SeeFree and SeeAds alternate. The
        /// new state is saved at once, so a restart resumes it.
        /// </summary>
        private void Nextstate()
        {
            switch (state)
            {
                case State.Ready:
                    state = State.SeeFree;
                    timer.ResetTime();
                    break;
                case State.SeeFree:
                    state = State.SeeAds;
                    break;
                case State.SeeAds:
                    state = State.SeeFree;
                    break;
            }
            Data.instance.SetInt("SpinState" + this.name, (int)state);
            Data.instance.Save();
            SetInformation();
        }

        /// <summary>
        /// The int argument is ignored; any call returns the wheel to the free-spin state.
        /// </summary>
        public void Ready(int _value){
            state = State.Ready;
            SetInformation();
        } 

        /// <summary>
        /// گردیدن
        /// </summary>
        private void Roolling()
        {
            if (rolling)
            {
                cashTime += Time.deltaTime;
                // Mathf.Lerp clamps the curve value to 0..1, so the rotor stops exactly on
                // targetDegree only if curveSpeed reaches 1 by its end.
                nowDegree = Mathf.Lerp(0, targetDegree, curveSpeed.Evaluate(cashTime / time));
                roter.eulerAngles = new Vector3(0, 0, nowDegree);

                // A tick fires each time the rotor has moved more than 45 degrees since the last
                // one; resetting first clears any trigger still pending.
                if (nowDegree - cashDegree > 45)
                {
                    cashDegree = nowDegree;
                    aniArrow.ResetTrigger("Show");
                    aniArrow.SetTrigger("Show");
                    audio.Play();
                }

                // The reward is paid on the first frame at or past the spin time.
                if (cashTime >= time)
                {
                    rolling = false;
                    GiveReward();
                }
            }
        }
        private void GiveReward()
        {
            aniLigth.SetBool("Show",false);
            // The reward's start point is the icon position of the chosen segment.
            CurrencyManager.Instance.AddCurrency(packages[index].reward,showers[index].icon_img.transform.position,"Spiner","Reward");
            Nextstate();

        }

        #endregion
    }
}
