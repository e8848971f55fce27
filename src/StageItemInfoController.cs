/*
 * Fills one stage card on the timeline panel. A locked stage shows "???" over a black icon, while
 * others show their localized title, age and detail. For unlocked stages, _state sets the progress
 * bar: -1 leaves it empty, 0 animates it from empty over time seconds, and 1 shows it full with
 * the item image.
 */
using System.Collections;
using System.Collections.Generic;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Language;
using static Dalsaza.SpecialData.Language;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StageItemInfoController : MonoBehaviour
{
    public Image icon_img;
    public RTLTextMeshPro name_txt, age_txt, detial_txt;
    public Image item_img;
    public Image progesBar_img;

    /// <summary>
    /// Length of the fill animation, in seconds.
    /// </summary>
    public float time = 1;

    public void Show(StageData _stage, int _state, bool _isLock)
    {
        icon_img.sprite = _stage.icon;
        if(_isLock)
        {
            name_txt.text = age_txt.text= detial_txt.text = "???";
            icon_img.color = Color.black;
            item_img.enabled = false;
            progesBar_img.fillAmount = 0;
        }
        else{
            icon_img.color = Color.white;
            name_txt.text = Singleton<LanguageController>.Instance.GetString(_stage.title);
            age_txt.text = Singleton<LanguageController>.Instance.GetString(_stage.age);
            detial_txt.text = Singleton<LanguageController>.Instance.GetString(_stage.detail);
            // Values other than -1, 0 and 1 leave the bar and item image as they were.
            switch (_state)
            {
            case -1:
                item_img.enabled = false;
                progesBar_img.fillAmount = 0;
                break;
            case 0:
                item_img.enabled = false;
                progesBar_img.fillAmount = 0;
                StartCoroutine(Fill());
                break;
            case 1:
                item_img.enabled = true;
                progesBar_img.fillAmount = 1;
                break;
            default:
                break;
            }
        }
    }

    IEnumerator Fill()
    {
        var wait = new WaitForEndOfFrame();
        // i grows by each frame's deltaTime, so the fill shows the elapsed fraction of time; with
        // time set to 1 at 60 frames a second, that is about 60 frames. The item image appears
        // only after i passes time.
        for (float i = 0; i <= time; i += Time.deltaTime)
        {
            progesBar_img.fillAmount = i / time;
            yield return wait;
        }
        item_img.enabled = true;
    }
}
