/*
 * Sets a UI Image fill to _value divided by _capecity (30 of 100 gives 0.3) and writes text;
 * ShowJustValue takes a ready fill fraction plus a separate number to display.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgresBar : MonoBehaviour
{
    public Image progesBar;
    public RTLTMPro.RTLTextMeshPro value_txt;

    public void Show(float _value, float _capecity)
    {
        progesBar.fillAmount = (_value * 1f / _capecity);
        value_txt.text = _capecity.ToString() + "/" + _value.ToString();
    }

    public void ShowJustValue(float _value, int _number)
    {
        progesBar.fillAmount = _value;
        value_txt.text = _number.ToString();
    }
}
