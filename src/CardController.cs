/*
 * Runs the card screen. It builds a card list from weighted rarity tiers, shows unlocked cards
 * through a pool, and sells one or ten random draws for currency. Each draw in AddCard either
 * unlocks a locked card or adds a copy; Show then redraws the list and buttons, and the game data
 * is saved. CalculateParam folds every unlocked card into the static hp and damage totals, so it
 * has to run after any card change. UpdateAction shows the screen only for the Card state and
 * hides it for the other listed states.
 */
using BreakInfinity;
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.Tool.ObjectPool;
using Dalsaza.system.Currency;
using RTLTMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardController : StateBase
{
    /// <summary>
    /// Shared totals that start at 1 and grow with unlocked cards in CalculateParam; CardInfo reads
    /// them for its global value text.
    /// </summary>
    public static BigDouble hp;
    public static BigDouble damage;

    /// <summary>
    /// Rarity tiers. A tier's value is its draw weight, multiplied by 100 and truncated in
    /// RandomCard, so 0.5 counts as 50.
    /// </summary>
    public Posibilty[] posibilties;

    [System.Serializable]
    public class Posibilty
    {
        public CardData[] cards;
        public CardData RandomCard
        {
            get
            {
                // A uniform pick inside the tier, after the tier itself was chosen by weight.
                return cards[Random.Range(0, cards.Length)];
            }
        }
        public float value = 1;
    }

    public List<CardData> cards = new List<CardData>();
    public CardData.Formule level;


    public ObjectPool<CardShower> poolShower;

    public CurrencyManager.CurrencyNeeded price_1;
    public CurrencyManager.CurrencyNeeded price_10;

    [Header("-> UI")]
    public GameObject root;
    public CardInfo cardInfo;
    public Button buy_1_btn;
    public RTLTextMeshPro price_1_txt;
    public Button buy_10_btn;
    public RTLTextMeshPro price_10_txt;
    public RTLTextMeshPro damage_txt;
    public RTLTextMeshPro hp_txt;

    [Header("-> Shower")]
    public GameObject giveShower_Panel;
    public ObjectPool<CardShower> poolGiveCard;

    public void Init()
    {
        poolShower.Init();

        // Adds each card of each tier once. A card listed in two tiers appears once in cards but
        // can still be drawn through either tier.
        for (int j = 0; j < posibilties.Length; j++)
            for (int i = 0; i < posibilties[j].cards.Length; i++)
                if (!cards.Contains(posibilties[j].cards[i]))
                    cards.Add(posibilties[j].cards[i]);

        CalculateParam();
        Hide();

        poolGiveCard.Init();
    }

    public void Show()
    {
        root.SetActive(true);

        // Hides all pooled showers first, so each Show call rebuilds the list from scratch instead
        // of stacking entries.
        poolShower.HideAll();
        for (int i = 0; i < cards.Count; i++)
        {
            if (!cards[i].Lock)
                poolShower.EmptyObject.Show(cards[i], false);
        }

        // Listeners are cleared before adding, so repeated Show calls bind Buy_1 only once.
        buy_1_btn.onClick.RemoveAllListeners();
        buy_1_btn.onClick.AddListener(Buy_1);
        buy_1_btn.interactable = price_1.Available;
        price_1_txt.text = price_1.count.ToString();

        buy_10_btn.onClick.RemoveAllListeners();
        buy_10_btn.onClick.AddListener(Buy_10);
        buy_10_btn.interactable = price_10.Available;
        price_10_txt.text = price_10.count.ToString();

        CalculateParam();
    }

    public void ShowCard(CardData _data)
    {
        cardInfo.Show(_data);
    }

    public void Buy_1()
    {
        // A draw starts only when Use reports that the price was paid.
        if (price_1.Use("Card", "Buy_01"))
            StartCoroutine(AddCard(1));
    }

    public void Buy_10()
    {
        if (price_10.Use("Card", "Buy_10"))
            StartCoroutine(AddCard(10));
    }

    public IEnumerator AddCard(int _count)
    {
        giveShower_Panel.SetActive(true);
        poolGiveCard.HideAll();

        for (int i = 0; i < _count; i++)
        {
            CardData data = RandomCard;
            // A locked card (no copies and level 0) is unlocked and shown with the New animation
            // and a longer pause; a known card just gains a copy.
            if (data.Lock)
            {
                data.Unlock();
                poolGiveCard.EmptyObject.Show(data, true);
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                cards[cards.IndexOf(data)].Add();
                poolGiveCard.EmptyObject.Show(data, false);
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Show refreshes the list, the button states for the new balance and the totals after all
        // draws.
        Show();

        GameManager.SaveData();
    }

    public CardData RandomCard
    {
        get
        {
            int count = 0;
            for (int i = 0, len = posibilties.Length; i < len; i++)
                count += (int)(posibilties[i].value * 100);

            int random = UnityEngine.Random.Range(0, count);

            int index = -1;
            for (int i = 0, len = posibilties.Length; i < len && index == -1; i++)
            {
                random -= (int)(posibilties[i].value * 100);
                // The roll picks the tier whose cumulative weight first goes past it, so a tier
                // gets as many rolls as its weight. If every weight truncates to 0, the range is
                // empty and the index stays -1.
                if (random < 0)
                    index = i;
            }

            return posibilties[index].RandomCard;
        }
    }

    public void Hide()
    {
        root.SetActive(false);
        cardInfo.Hide();
    }

    public void CalculateParam()
    {
        // Both totals reset to 1 before the sum, so each unlocked card adds its nowValue minus 1.
        // A lone Hp card at 1.2 gives hp 1.2.
        hp = damage = 1;

        for (int i = 0, len = cards.Count; i < len; i++)
            if (!cards[i].Lock)
                switch (cards[i].ability)
                {
                    case CardData.Ability.Hp:
                        hp += (BigDouble)(cards[i].nowValue - 1);
                        break;
                    case CardData.Ability.Damage:
                        damage += (BigDouble)(cards[i].nowValue - 1);
                        break;
                }

        damage_txt.text = damage.FormatCash();
        hp_txt.text = hp.FormatCash();
    }

    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);

        switch (_state)
        {
            case GameManager.State.MainMenu:
                Hide();
                break;
            case GameManager.State.Card:
                Show();
                break;
            case GameManager.State.Upgrade:
                Hide();
                break;
            case GameManager.State.Shop:
                Hide();
                break;
            case GameManager.State.GamePlay:
                Hide();
                break;
            case GameManager.State.Game_Merge:
                Hide();
                break;
            case GameManager.State.Setting:
                Hide();
                break;
        }
    }
}
