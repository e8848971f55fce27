/*
 * Counts down a repeating period and invokes a callback each time it runs out, also counting
 * periods that passed while the game was closed. Init loads the last saved wall-clock time, fires
 * the callback once for all whole periods missed, sets the remaining time and turns on ticking in
 * FixedUpdate. Each callback saves a new reference time under a key made from "OldTime" and the
 * GameObject name. TimeHelper turns seconds into clock text.
 */
using System;
using UnityEngine;
using TMPro;
using RTLTMPro;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Dalsaza.Tool.Timer
{
    public class TimeHelper
    {
        public static string ConvertIntToTime(int _time)
        {
            // mm is the minutes part of the TimeSpan, so hours are dropped: 3725 seconds gives
            // 02:05.
            return TimeSpan.FromSeconds(_time).ToString(@"mm\:ss");
        }
        public static string ConvertIntToTime(float _time)
        {
            return TimeSpan.FromSeconds(_time).ToString(@"mm\:ss");
        }

        /// <summary>
        /// Seconds come first for right-to-left text; from 3600 s on, hours follow, so 3725 gives
        /// 05:02:01.
        /// </summary>
        public static string ConvertIntToTimeRTL(float _time)
        {
            if (_time >= 3600)
            {
                return TimeSpan.FromSeconds(_time).ToString(@"ss\:mm\:hh");
            }
            else
            {
                return TimeSpan.FromSeconds(_time).ToString(@"ss\:mm");
            }
        }
    }

    public class Timer : MonoBehaviour
    {
        private bool checkTime;
        public ObscuredInt period = 60;
        public ObscuredFloat timeRemind = 0;
        /// <summary>
        /// Seconds already passed in the current period.
        /// </summary>
        public ObscuredFloat timeRemindReverce => period - timeRemind;

        public event Action<int> a_EndTimer;
        public bool ForceRtl = true;
        private bool active = false;

        /// <summary>
        /// Ticks only after Init has set active.
        /// </summary>
        public void FixedUpdate()
        {
            if (active)
            {
                Calculate();
            }
        }

        public void SetInformation(int _timePeriod)
        {
            period = _timePeriod;
        }

        public void Init(Action<int> _a_EndTime)
        {
            // Assignment replaces any handler set before, so only one callback is held at a time.
            a_EndTimer = _a_EndTime;
            DateTime newDate = System.DateTime.Now;
            // On the first run nothing is saved yet, so now is saved and the difference is about
            // zero.
            if (Data.instance.GetString("OldTime" + name, "") == string.Empty)
                Save();
            DateTime oldDate = JsonConvert.DeserializeObject<DateTime>(Data.instance.GetString("OldTime" + name, ""));
            TimeSpan difference = newDate - oldDate;
            // Whole periods missed run in one callback. With period 60 and 150 s elapsed it fires
            // with 2 and 30 s remain; the saved time keeps the 30 s already passed.
            if ((int)(difference.TotalSeconds / period) > 0)
            {
                RunFunction((int)(difference.TotalSeconds / period), (int)difference.TotalSeconds % period);
            }
            timeRemind = period - (int)difference.TotalSeconds % period;
            active = true;
        }
        public void Difference()
        {
            DateTime newDate = DateTime.Now;
            // Reads PlayerPrefs, not Data, with now as the default, so a missing save fires
            // nothing; it does not set active.
            DateTime oldDate = JsonConvert.DeserializeObject<DateTime>(PlayerPrefs.GetString("OldTime" + name, JsonConvert.SerializeObject(DateTime.Now)));
            TimeSpan difference = newDate - oldDate;
            if ((int)(difference.TotalSeconds / period) > 0)
            {
                RunFunction((int)(difference.TotalSeconds / period), (int)difference.TotalSeconds % period);
            }
            timeRemind = period - (int)difference.TotalSeconds % period;
        }
        public void Calculate()
        {
            timeRemind -= Time.fixedDeltaTime;
            // One period is counted per tick: the overshoot past zero is dropped when the timer
            // refills.
            if (timeRemind < 0)
            {
                timeRemind = period;
                RunFunction(1);
            }
        }
        /// <summary>
        /// The time is saved after each callback, less the seconds of the current period already
        /// passed, so the next offline count starts from the end of the last whole period.
        /// </summary>
        public void RunFunction(int _count, int _passed = 0)
        {
            a_EndTimer(_count);
            Save(_passed);
        }
        public void Save(int _passed = 0)
        {
            Data.instance.SetString("OldTime" + name, JsonConvert.SerializeObject(DateTime.Now.AddSeconds(-_passed)));
        }
        public string TimeRemindStr
        {
            get
            {
                if (ForceRtl)
                {
                    return TimeHelper.ConvertIntToTimeRTL(timeRemind);
                }
                else
                {
                    return TimeHelper.ConvertIntToTime(timeRemind);
                }

            }
        }
        public void ResetTime()
        {
            print("Reset");
            // Restarts a full period and saves now as the new reference.
            timeRemind = period;
            Save(); ;
        }
    }
}
