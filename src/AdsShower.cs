/*
 * Holds inspector references for a video button and a minimum and maximum currency reward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalsaza.Tool;
using Dalsaza.system.Currency;

public class AdsShower : MonoBehaviour
{
    public Button showVideo_btn;
    public CurrencyManager.CurrencyNeeded minReward;
    public CurrencyManager.CurrencyNeeded maxReward;
    bool reward;
}
