/*
 * Shows the active daily mission as a progress line with its reward. Once the mission is ready, it
 * shows a claim panel instead, whose button calls the handler passed to Init.
 */
using Dalsaza.system.Currency;
using RTLTMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DailyMissionShower : MonoBehaviour
{
    public RTLTextMeshPro countDone_txt, name_txt;
    public CurrencyGroupShower_Item reward;

    [Header("->Ready Reward")]
    public GameObject readyRewardObj;
    public Button claim_btn;
    public CurrencyGroupShower_Item rewardClaim;
    public void Init( UnityAction Claim)
    {   

        // Clearing first keeps a single handler when Init runs again.
        claim_btn.onClick.RemoveAllListeners();
        claim_btn.onClick.AddListener(Claim);
    }

    internal void UpdateShow(DailyMission.Item _item, string _doneValue)
    {
        gameObject.SetActive(true);
        // When ready, the progress texts keep their last values; only the claim panel and its
        // reward display change.
        if (_item.ready)
        {
            readyRewardObj.SetActive(true);
            rewardClaim.Show(_item.reward);
        }
        else
        {
            readyRewardObj.SetActive(false);
            countDone_txt.text = _doneValue;
            name_txt.text = _item.title + " " + _item.now.ToString() + "/" + _item.capecity.ToString();
            print(name_txt.text);
            reward.Show(_item.reward);
        }
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
}
