/*
 * Defines a card asset: display text keys, icon, rarity, which total it raises, and a Formule that
 * maps a level to a value. Copy count and level are not stored on the asset but in Data, under
 * keys built from the asset name. A card counts as locked while both are zero. Unlock sets level 1
 * and adds a copy, and Upgrade spends copies according to the controller's level formula.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using static Dalsaza.SpecialData.Language;
using Dalsaza.system.Language;
using Dalsaza.Helper.Singleton;
using UnityEngine;

[CreateAssetMenu(fileName = "Card ", menuName = "Castle/Card")]
public class CardData : ScriptableObject
{
    public Cards title;
    public Cards nameRarity;
    public Sprite icon;

    public Rarity rarity;

    public enum Rarity
    {
        Common,
        Rare,
        Epic,
        Legendry
    }

    public Ability ability;

    public enum Ability
    {
        Hp,
        Damage
    }

    public Formule value;

    [System.Serializable]
    public class Formule
    {
        public bool geometricFormule;
        public bool roundUp;

        public float a = 1;
        public float b = 1;
        public int pivotIndex = -1;
        /// <summary>
        /// Geometric mode gives a*b^(index+pivotIndex), linear gives a+b*(index+pivotIndex).
        /// Example: geometric with a=2, b=3, pivot -1 gives 6 at level 2.
        /// </summary>
        public float GetValue(int _index)
        {
            if (geometricFormule)
            {
                if (roundUp)
                    return RoundUp((a * Mathf.Pow(b, _index + pivotIndex)));
                return (a * Mathf.Pow(b, _index + pivotIndex));
            }
            else
            {
                if (roundUp)
                    return RoundUp((a + b * (_index + pivotIndex)));
                return (a + b * (_index + pivotIndex));
            }
        }

        private int RoundUp(float _number)
        {
            // A ceiling by truncation: 2.3 becomes 3 and 2.0 stays 2.
            if (_number > (int)_number)
                return ((int)_number) + 1;
            return (int)_number;
        }
    }


    public bool avalible => count >= GameManager.card.level.GetValue(level);
    public ObscuredFloat nowValue => value.GetValue(level);
    public ObscuredFloat nextValue => value.GetValue(level + 1);
    public bool Lock => (count == 0 && level == 0);

    public ObscuredInt count
    {
        get => Data.instance.GetInt(name + "_Value", 0);
        set => Data.instance.SetInt(name + "_Value", value);
    }

    public ObscuredInt level
    {
        get => Data.instance.GetInt(name + "_Level", 0);
        set => Data.instance.SetInt(name + "_Level", value);
    }

    public void Add()
    {
        count++;
    }

    public void Unlock()
    {
        level = 1;
        Add();
    }

    internal void Upgrade()
    {
        if (count >= GameManager.card.level.GetValue(level))
        {
            // Spends exactly the truncated requirement; extra copies carry over to the next level.
            count -= (int)GameManager.card.level.GetValue(level);
            level++;
        }
    }
}
