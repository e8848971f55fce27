/*
 * One pooled row of the achievement list. Show binds an AchivmentData and fills the icon, texts,
 * progress bar, completed mark and reward from the data's current level, then wires the button to
 * claim through the Achievement singleton. UpdateData re-runs Show with the stored index and data,
 * so the row reflects a Use or a claim. GetState and Hide let the pool tell free rows from used
 * ones.
 */
using Dalsaza.Tool.ObjectPool;
using TMPro;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;
using Dalsaza.Helper.Singleton;

namespace Dalsaza.system.Achievement
{

    public class AchievementItemUi : MonoBehaviour, ObjectPoolInterface
    {
        public int index;
        public AchivmentData data;

        public Image icon_img;
        public RTLTextMeshPro title_txt;
        public RTLTextMeshPro description_txt;
        public RTLTextMeshPro value_txt;
        public RTLTextMeshPro reward_txt;
        public Image progesBar_img;
        public Image rewardType_img;
        public GameObject completed;
        public Button giveReward_btn;

        public bool GetState()
        {
            return gameObject.activeSelf;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show(int _index, AchivmentData _data)
        {
            gameObject.SetActive(true);
            data = _data;
            index = _index;

            rewardType_img.sprite = data.nowLevel.reward.GetSprite;
            icon_img.sprite = data.icon;
            title_txt.text = data.title;
            description_txt.text = data.description;
            description_txt.text = data.description;
            // Shows the level goal before the current count, so a goal of 10 with 7 done reads
            // "10/7".
            value_txt.text = data.nowLevel.value.ToString()+"/"+ data.now.ToString();
            // Progress over goal: 7 of 10 gives 0.7. Progress carries over between levels, so the
            // ratio can pass 1; Image.fillAmount clamps it to the 0 to 1 range.
            progesBar_img.fillAmount = (int)data.now * 1.0f / (int)data.nowLevel.value;

            reward_txt.text = data.nowLevel.reward.count.ToString();
            completed.SetActive(data.finish);

            // Show runs again on every update, so old listeners are cleared first; without this,
            // each redraw would add one more claim call per click.
            giveReward_btn.onClick.RemoveAllListeners();
            giveReward_btn.onClick.AddListener(GiveReward);
            if (data.readyReward)
            {
                giveReward_btn.interactable = true;
            }
            else
            {
                giveReward_btn.interactable = false;
            }
        }

        public void GiveReward()
        {
            Singleton<Achievement>.Instance.GiveReward(this);
        }

        internal void UpdateData()
        {
            Show(index, data);
        }
    }
}
