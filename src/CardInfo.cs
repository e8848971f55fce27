/*
 * Detail panel for one card, opened through CardController.ShowCard. Show fills every field from
 * the card and the shared totals, and enables the upgrade button only when the card has enough
 * copies for its level. Upgrade calls the card's Upgrade and recomputes the totals. It then
 * redraws this panel and the controller's list so both show the new level and count, and plays the
 * effect animation.
 */
using Dalsaza.system.Language;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;
using Dalsaza.Helper.Singleton;

public class CardInfo : MonoBehaviour
{
    public CardData data;

    [Header("-> UI")]
    public GameObject root;
    public Button upgrade_btn;

    public Button close_btn;
    public RTLTextMeshPro title_txt;
    public RTLTextMeshPro rarity_txt;
    public RTLTextMeshPro level_txt;
    public RTLTextMeshPro nowValue_txt;
    public RTLTextMeshPro nextValue_txt;

    public RTLTextMeshPro progesbar_txt;

    public Image icon_img;
    public Image progesbar_img;
    public GameObject hp_obj;
    public GameObject damage_obj;

    [Header("-> Detail All")]
    public GameObject hp2_obj;
    public GameObject damage2_obj;

    public RTLTextMeshPro nowValueGlobal_txt;
    public RTLTextMeshPro ValueChange_txt;

    public Animator effectAni;

    [Header("-> Cards")]
    public Image card_img;

    public Sprite CommonCard;
    public Sprite RareCard;
    public Sprite EpicCard;
    public Sprite LegendryCard;

    public void Show(CardData _data)
    {
        root.SetActive(true);

        data = _data;

        icon_img.sprite = _data.icon;

        // Listeners are replaced, so reopening the panel for another card doesn't stack upgrade
        // handlers.
        upgrade_btn.onClick.RemoveAllListeners();
        upgrade_btn.onClick.AddListener(Upgrade);
        upgrade_btn.interactable = data.avalible;

        close_btn.onClick.RemoveAllListeners();
        close_btn.onClick.AddListener(this.Hide);

        title_txt.text = Singleton<LanguageController>.Instance.GetString(data.title);
        rarity_txt.text = Singleton<LanguageController>.Instance.GetString(data.nameRarity);
        level_txt.text = (data.level).ToString();
        nowValue_txt.text = data.nowValue.ToString();
        nextValue_txt.text = data.nextValue.ToString();
        // Rounds the gain to three decimals: a difference of 1.23456 shows as 1.235.
        ValueChange_txt.text = ((Mathf.RoundToInt((data.nextValue - data.nowValue) * 1000)) / 1000f).ToString();
        // Reads held copies over copies required for the current level, e.g. 3/5.
        progesbar_txt.text = data.count.ToString() + "/" + GameManager.card.level.GetValue(data.level).ToString();


        // The float factor forces float division; 3 held of 5 needed fills 0.6 of the bar.
        progesbar_img.fillAmount = (int)data.count * 1f / GameManager.card.level.GetValue(data.level);

        // Any ability other than Hp is shown as damage.
        if (data.ability == CardData.Ability.Hp)
        {
            hp2_obj.SetActive(true);
            hp_obj.SetActive(true);
            damage2_obj.SetActive(false);
            damage_obj.SetActive(false);

            nowValueGlobal_txt.text = CardController.hp.FormatCash();
        }
        else
        {
            hp2_obj.SetActive(false);
            hp_obj.SetActive(false);
            damage2_obj.SetActive(true);
            damage_obj.SetActive(true);

            nowValueGlobal_txt.text = CardController.damage.FormatCash();
        }

        switch (data.rarity)
        {
            case CardData.Rarity.Common:
                card_img.sprite = CommonCard;
                break;
            case CardData.Rarity.Rare:
                card_img.sprite = RareCard;
                break;
            case CardData.Rarity.Epic:
                card_img.sprite = EpicCard;
                break;
            case CardData.Rarity.Legendry:
                card_img.sprite = LegendryCard;
                break;
        }
    }

    public void Hide()
    {
        root.SetActive(false);
    }

    public void Upgrade()
    {
        data.Upgrade();

        // Totals are recomputed before Show so the global value text reflects the upgrade.
        GameManager.card.CalculateParam();
        Show(data);

        GameManager.card.Show();

        effectAni.Play("Show");

    }
}
