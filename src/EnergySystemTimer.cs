/*
 * Each LateUpdate, writes the energy countdown as time text, or a fixed label when energy is full.
 */
using Dalsaza.system.Currency;
using Dalsaza.Tool.Timer;
using TMPro;
using UnityEngine;

public class EnergySystemTimer : MonoBehaviour
{
    public RTLTMPro.RTLTextMeshPro timer_txt;
    public EnergySystem energySystem;
    private void Start()
    {
        CurrencyManager.Instance.AddEvent(energySystem.type.type, (BreakInfinity.BigDouble value) =>
          {
              
          }, transform);
    }

    private void LateUpdate()
    {
        if(energySystem.full)
        {
            // The fixed label replaces the countdown, which stops ticking once energy is full.
            timer_txt.text =  "پر";
        }
        else
           timer_txt.text = TimeHelper.ConvertIntToTime(energySystem.timeCash);
    }

}
