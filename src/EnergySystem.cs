/*
 * Tracks an energy currency stored in CurrencyManager that regains one point every timeFillHeart
 * seconds until it reaches capacity. LateUpdate counts down the time to the next point in unscaled
 * time. Losing focus saves the current time and the countdown, and Init, which runs on wake and on
 * regaining focus, credits points for the time away. The full flag mirrors whether the stored
 * amount is at capacity and is refreshed on each currency change. Use spends energy and raises
 * endAction when there isn't enough or when the amount reaches zero.
 */
using Dalsaza.system.Currency;
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using BreakInfinity;
public class EnergySystem : MonoBehaviour
{
    [Header("-> HP")]
    public CurrencyManager.CurrencyName type;
    public bool full;
    public UnityAction endAction;
    /// <summary>
    /// Reading returns the stored amount; setting adds the assigned value instead of replacing it,
    /// and zero is ignored.
    /// </summary>
    public ObscuredInt nowHp { get => CurrencyManager.Instance.GetCurrency(type).GetValueInt(); set
        {   
            if (value == 0)
                return;
            CurrencyManager.CurrencyNeeded needed = new CurrencyManager.CurrencyNeeded();
            needed.type = type.type;
            needed.count = (BigDouble)(int)value;
            CurrencyManager.Instance.AddCurrency(needed, new Vector3(Screen.width / 2, Screen.height / 2, 0), "Energy", "Add", 1);
        }
    }
    public ObscuredInt capecity = 5;
    public float timeFillHeart = 20;
    public float timeCash;
    public bool allow { get { if (nowHp > 0) return true; else return false; } }

    public static UnityAction UpdateShowerAction;
    public EnergyPage panel;
    public Button openPanel;
    private void Awake()
    {
        GameManager.energySystem = this;
        Init();
        if (openPanel != null)
            openPanel.onClick.AddListener(panel.Show);
    }
    void Start()
    {
        CurrencyManager.Instance.AddEvent(type.type, (BigDouble number) =>
        {
            full = nowHp >= capecity;
        }, transform);
    }
    private void LateUpdate()
    {
        if (!full)
            ChekFill();
    }
    public void Init()
    {
        full = nowHp >= capecity;
        if (!full)
        {
            // With no saved time, the default is now, so nothing is credited.
            var lastTime = JsonConvert.DeserializeObject<DateTime>(ObscuredPrefs.GetString("Time", JsonConvert.SerializeObject(DateTime.Now)));
            var t = DateTime.Now - lastTime;
            // Whole intervals passed while away, clamped to the range 0 to capacity; for example,
            // 70 seconds at 20 per point gives 3.
            ObscuredInt temptime = Mathf.Clamp((int)((float)t.TotalSeconds / timeFillHeart), 0, capecity);
            AddHp(temptime, true);
            // Carries over the partial interval: a saved countdown of 15 with 70 seconds away
            // gives 15 - 10 = 5 seconds left.
            timeCash = ObscuredPrefs.GetFloat("TimeCash", timeFillHeart) - (float)t.TotalSeconds % timeFillHeart;
            // A negative result means one more point came due while away, so one point is added if
            // below capacity and the countdown restarts.
            if (timeCash < 0)
            {
                if ((int)nowHp < capecity)
                    AddHp(1, true);
                timeCash = timeFillHeart;
            }
            // The elapsed time is now counted: a second Init before the next Save credits nothing.
            Save();
        }
        UpdateShower();
    }

    internal void Full()
    {
        AddHp(capecity, true);
        Init();
    }

    private void UpdateValue(uint _value)
    {
        UpdateShower();
    }
    private void ChekFill()
    {
        if (full)
            return;
        timeCash -= Time.unscaledDeltaTime;
        UpdateShowerAction?.Invoke();
        if (timeCash <= 0)
        {
            AddHp(1, true);
            timeCash = timeFillHeart;
            full = nowHp >= capecity;
            UpdateShower();
        }
    }
    [ContextMenu("Use")]
    public bool Use(int _value)
    {
        if (nowHp - _value < 0)
        {
            endAction?.Invoke();
            return false;
        }
        UseHp(_value);

        // When the amount lands one below capacity, the countdown restarts at a full interval,
        // because it doesn't tick while full.
        if ((int)nowHp == capecity - 1)
            timeCash = timeFillHeart;
        UpdateShower();

        if (nowHp == 0)
            endAction?.Invoke();
        return true;
    }
    public void AddHp(int _value, bool _clamp)
    {
        print(_value);
        // With clamping, an add that would reach or pass capacity adds only the gap; for example,
        // 3 of 5 plus 4 adds 2.
        if (_clamp && (CurrencyManager.Instance.GetCurrency(type).GetValueInt() + _value >= capecity))
        {
            CurrencyManager.Instance.AddCurrency(type, capecity - CurrencyManager.Instance.GetCurrency(type).GetValueInt(), "Energy", "Add");
        }
        else
            CurrencyManager.Instance.AddCurrency(type, _value, "Energy", "Add");
    }
    public void UseHp(BigDouble _value)
    {
        CurrencyManager.Instance.UseCurrency(new CurrencyManager.CurrencyNeeded() { type = type.type, count = _value }, "Energy", "StartGame");
        if (timeCash == 0)
            timeCash = timeFillHeart;
    }

    public void UpdateShower()
    {
        full = nowHp >= capecity;
        UpdateShowerAction?.Invoke();
    }
    public void Save()
    {
        ObscuredPrefs.SetString("Time", JsonConvert.SerializeObject(DateTime.Now));
        ObscuredPrefs.SetFloat("TimeCash", timeCash);
    }
    public void OnApplicationFocus(bool focus)
    {
        if (!focus)
            Save();
        else Init();
    }

    internal void ShowPanel()
    {
        panel.Show();
    }
}
