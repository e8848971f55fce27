/*
 * A pooled card tile used in the card list and in the draw display. Show fills icon, title, level
 * and progress from the card, and switches the bar to the level-up look once enough copies are
 * held. It picks the frame by rarity and plays the New animation for freshly unlocked cards.
 * Clicking the tile opens the detail panel through the controller; GetState and Hide let the pool
 * track and reuse the tile.
 */
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;
using static Dalsaza.SpecialData.Language;
using Dalsaza.system.Language;
using Dalsaza.Helper.Singleton;

public class CardShower : MonoBehaviour, ObjectPoolInterface
{
    public GameObject root;

    public Image icon_img;
    public RTLTextMeshPro title_txt;

    public RTLTextMeshPro level_txt;

    public CardData data;

    public Button btn;

    public RTLTextMeshPro progesbar_txt;

    public Image progesbar_img;

    public Image card_img;
    public Sprite normalSprite;
    public Sprite levelupSprite;
    public GameObject levelupObj;

    public Animator ani;

    [Header("-> Cards")]
    public Sprite CommonCard;
    public Sprite RareCard;
    public Sprite EpicCard;
    public Sprite LegendryCard;

    public void Show(CardData _data, bool _new)
    {
        root.SetActive(true);

        data = _data;

        icon_img.sprite = data.icon;
        title_txt.text = Singleton<LanguageController>.Instance.GetString(data.title);
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(ShowDetail);
        level_txt.text = data.level.ToString();
        // Unlike the detail panel, this text puts the requirement first and the held count second,
        // e.g. 5/3.
        progesbar_txt.text = GameManager.card.level.GetValue((int)data.level).ToString() + "/" + data.count.ToString();
        progesbar_img.fillAmount = (int)data.count * 1f / GameManager.card.level.GetValue((int)data.level);

        // The fill is read back after it is set, so holding 3 of 3 needed copies gives 1 and shows
        // the level-up sprite and marker.
        if (progesbar_img.fillAmount >= 1f)
        {
            progesbar_img.sprite = levelupSprite;
            levelupObj.SetActive(true);
        }
        else
        {
            progesbar_img.sprite = normalSprite;
            levelupObj.SetActive(false);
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

        // Only unlocks pass true, so the New animation plays only for new cards.
        if (_new)
            ani.Play("New");
    }

    public void ShowDetail()
    {
        GameManager.card.ShowCard(data);
    }

    public bool GetState()
    {
        return root.activeSelf;
    }

    public void Hide()
    {
        root.SetActive(false);
    }
}
