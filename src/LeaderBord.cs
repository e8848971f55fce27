/*
 * Builds the leaderboard from the player's cup currency. The league is the first one whose maxCup
 * covers the cups. The rank comes from how far the cups reach into that league. The player's row
 * is surrounded by generated rival rows above and below. Start loads the saved username,
 * subscribes UpdateCup to cup changes, and asks for a name if none is saved. UpdateCup rebuilds
 * the board and animates the rank number shown in the menu.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.Storage;
using Dalsaza;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using Dalsaza.system.Language;
using static Dalsaza.SpecialData;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBord : StateBase
{
    public string username;
    public CurrencyManager.CurrencyName typeCup;
    public int rank;
    public int cup;
    public int indexLeage;
    public Leage[] leages;

    public LeaderBordPanel panel;
    [Header("-> Cup Button")]
    public Button showLeaderBord_btn;
    public RTLTextMeshPro rankMenuShower_txt;
    
    public int countShowUser = 15;

    public List<User> users = new List<User>();
    public float timeChangeRankMenu = 1f;
    public LerpFloat rankShower = new LerpFloat();
    public int stateRank;
    /// <summary>
    /// Reads the name stored under the "USerName" key, or an empty string. Setting it updates both
    /// the stored value and the username field.
    /// </summary>
    public string saveUsername
    {
        get => ObscuredPrefs.GetString("USerName", "");
        set
        {
            username = value;
            ObscuredPrefs.SetString("USerName", value);
        }
    }
    /// <summary>
    /// Draws names without replacement from fakeName and refills it from fakeNames once it runs
    /// out, so no name repeats until the whole list has been used.
    /// </summary>
    public string GetRandomname
    {
        get
        {
            if (fakeName.Count == 0)
            {
                fakeName.AddRange(fakeNames);
            }

            int index = UnityEngine.Random.RandomRange(0, fakeName.Count);
            string _name = fakeName[index];
            fakeName.RemoveAt(index);
            return _name;
        }
    }
    [Header("-> Name")]
    public string[] fakeNames = {
    "آرش77", "Sara", "شهاب007", "Ali", "نوید93", "NimaXtreme", "یاسمن", "King.Ramin",
    "پرستوQueen22", "Mojtaba", "آیدین", "Elham", "رضا-ببر", "Arta.L", "ماهان", "Shadi",
    "پدرام", "Khashayar", "نازنین", "Soroush", "DorsaQ_13", "سامان_پیشتاز47", "Saeed_F", "امیر@نابغه",
    "Hani", "فرزاد+بی‌باک", "Hamed", "پیمان_BadBoy", "Pouya", "نسترن", "ShervinHunter", "Keyvan",
    "ندا-خورشید2024", "Ehsan", "بیتا#افسانه", "FarhadBeast", "Zahra", "شاهین", "Mehrdad_Strong_88", "MinaGlory",
    "Parsa", "حمیدرضا", "NiloofarTitanic", "Bardia", "سینا+یوزپلنگ", "Sepideh", "Armin_Ace007", "فائزه",
    "RahaMystic99", "کوروش", "Eli", "Shayan-Fenix#", "ترانه", "NaderSky", "Pegah", "Navid",
    "Hoda", "آراد_افق", "NaziAlpha+", "Yasin", "ندا@دریا", "Kasra", "Sarina", "پژمان_بزرگ14",
    "RaminFire", "Behnaz", "احسان", "Ramtin", "سپهر", "Shiva.Phoenix_24", "عرفان", "SamanGodspeed+",
    "روناک*ستاره", "Omid", "فرخ.شهاب_33", "Haniyeh", "کامران*توفنده", "Leila", "EliStormX", "Sadegh",
    "Parvin_Sun", "رامین_قله", "Mojgan", "Farshad", "Sadaf", "سامیار", "Javad", "شکیبا_نور",
    "Shayan", "افشین", "Haleh", "ParsaTitan", "Mitra", "سروش", "ElhamLux", "Raha",
    "ArshiaQuick_", "مریم", "Behnam", "نیلوفر", "ShervinGold", "کامیار_یخ47", "Pantea", "Farzad",
    "Elika", "رامین*شاهکار2024", "Negin", "Sahar", "بردیا.گردباد", "Parastoo", "Arvin", "ShadiGlory+",
    "Kasra-Wonder", "Helia", "Payam", "یگانه", "Kian", "ShahrokhElite", "RahaDaggerX", "Shapour",
    "Elaheh", "Siamak", "Neda", "Babak", "Sogand", "Hesam", "Elnaz", "شایان",
    "MansourHavoc_", "Samira", "Nima", "Fatemeh.Dream", "کوروش-کهکشان_77", "Sana", "BabakMystery_99", "Yasaman",
    "Siavash", "Soudabeh", "Kourosh", "سحر-رعد", "SadeghTyphoon_", "Amir", "Ziba", "Mani",
    "RahaChampionX", "Mehrdad", "Parnian", "شاهین.خورشید", "NedaAurora", "DariushHope_", "HalehSunset", "Alireza_Warrior",
    "Behrad_Sky", "Mahdi_Ace", "Saeed_Storm", "Tina_Sun", "Sahar_Mystic", "Hassan_Typhoon", "Shahrooz_King", "Elaheh_Glow",
    "Ramin_Fenix", "Yasmin_Fighter", "MatinX", "Fariba_Gold", "RahaXtreme", "OmidPower", "Dorsa_Legend", "Parisa_Titan",
    "Sina_Rogue", "Shervin_Winner", "Pouya_Falcon", "MehranShadow", "SamanehStar", "Dariush_Thunder", "Nikan_Speed", "Keyvan007",
    "Liana_Sorcerer", "Arshia_Sky", "Zeinab_Champion", "Kamran_Glory", "Dara_Fighter", "Meysam_Storm", "AminFast", "HalehChampion",
    "OmidKing", "Shervin_Titan", "Mahyar_Light", "BehnazQueen", "NasimSpeed", "Farhad_Mystic", "Reza_Warrior", "AliThunder",
    "Navid_Elite", "Kaveh_Rage", "Samira_Wind", "Babak_Hawk", "Shahram_Speed", "Nasrin_Lion", "Mansour_Dagger", "SaeedXtreme",
    "Shadi_Mystery", "Dorsa_Tempest", "Soheil_Storm", "Arta_Tiger", "Ehsan_Fearless", "Mehdi_Aurora", "Parham_Gladiator", "Afshin_Lightning"
};
    public List<string> fakeName = new List<string>();

    [ContextMenu("Make Leage")]
    public void MakeLeage()
    {
        indexLeage = FindLeage();
        int allCountUser = 0;
        int downCup = 0;
        int positionUser = 0;
        if (indexLeage > 0)
        {
            downCup = leages[indexLeage - 1].maxCup;
        }

        int upCup = leages[indexLeage].maxCup;

        positionUser = (int)Mathf.Clamp((float)(cup - downCup), 1f, float.PositiveInfinity);

        allCountUser = upCup - downCup;

        rank = (int)Mathf.Clamp((float)(leages[indexLeage].countUser - ((positionUser * leages[indexLeage].countUser) / allCountUser)), 1f, float.PositiveInfinity);

        // users[0] is the player. The loop below builds each rival from the row just before it.
        users.Clear();

        users.Add(new User()
        {
            name = this.username,
            cup = cup,
            rank = rank
        });



        // Each rival above gets more cups than the previous row, capped at the league max, and a
        // rank one better; the rows stop at rank 1.
        for (int i = 0; i < ClampRank(countShowUser) && rank - i > 1; i++)
        {
            users.Add(new User()
            {
                name = GetRandomname,
                cup = RandomUpCupByLimit(users[i].cup),
                rank = rank - i - 1
            });

            // If the player's cups are exactly at the league maximum, the loop stops after a
            // single rival row.
            if (cup == leages[indexLeage].maxCup)
            {
                break;
            }
        }
        // Reversing puts the best rank first, followed by the player's row after the rivals above.
        users.Reverse();
        // Always adds countShowUser rows below, each with fewer cups than the last row, ranked
        // rank+1, rank+2, and so on. With rank 38 and countShowUser 15, the rows above are ranks
        // 37 down to 23 and the rows below are 39 to 53.
        for (int i = 0; i < countShowUser; i++)
        {
            users.Add(new User()
            {
                name = GetRandomname,
                cup = RandomDownCupByLimit(users[users.Count - 1].cup),
                rank = this.rank + i + 1
            });
        }
    }


    /// <summary>
    /// The colour compares the rank on display with the new rank. A smaller number is better, so an
    /// improving rank turns green and a worsening one red. The displayed number then moves to the
    /// new rank over timeChangeRankMenu seconds.
    /// </summary>
    public void UpdateCup(BreakInfinity.BigDouble _cup)
    {
        cup = _cup.ToInt();
        MakeLeage();
        if (rankShower.nowValue == rank)
        {
            rankMenuShower_txt.color = Color.white;
        }
        if (rankShower.nowValue > rank)
        {
            rankMenuShower_txt.color = Color.green;
        }
        if (rankShower.nowValue < rank)
        {
            rankMenuShower_txt.color = Color.red;
        }

        rankShower.Set(rank, timeChangeRankMenu, false);
    }


    public void Start()
    {
        username = saveUsername;
        UpdateCup(typeCup.nowValue);
        showLeaderBord_btn.onClick.RemoveAllListeners();
        showLeaderBord_btn.onClick.AddListener(ShowLB);
        
        if(saveUsername == string.Empty)
        {
            userName_Panel.Show();
        }
        // This overrides the colour that UpdateCup set a few lines earlier, so the first display
        // is always white.
        rankMenuShower_txt.color = Color.white;

        // From here on, every change to the cup currency rebuilds the league and rank.
        CurrencyManager.Instance.data.currencies[(int)typeCup.type].AddAction(UpdateCup);
    }

    public SubmitUserName_Panel userName_Panel;

    private void LateUpdate()
    {
        rankShower.Calculate();
        // The number shown is the animated value truncated toward zero.
        rankMenuShower_txt.text = ((int)rankShower.nowValue).ToString();
    }

    public int ClampRank(int _Rank)
    {
        if (_Rank < 1)
        {
            return 1;
        }
        return _Rank;
    }

    private int RandomUpCupByLimit(int _number)
    {
        // Adds 2 to 19 cups, clamped to the league max (or the input when it is past the max), so
        // the value never goes below the input.
        return Mathf.Clamp(_number + UnityEngine.Random.Range(2, 20), _number, Math.Max(_number, leages[indexLeage].maxCup));
    }
    /// <summary>
    /// Removes 2 to 19 cups and floors the result at zero. For example, 10 gives a value between 0
    /// and 8.
    /// </summary>
    private int RandomDownCupByLimit(int _number)
    {
        return Mathf.Clamp(_number - UnityEngine.Random.Range(2, 20), 0, _number);
    }

    /// <summary>
    /// Returns the first league whose maxCup is at least the player's cups; maxCup is an inclusive
    /// upper bound. Cups above every league fall into the last one.
    /// </summary>
    public int FindLeage()
    {
        for (int i = 0, l = leages.Length; i < l; i++)
        {
            if (cup <= leages[i].maxCup)
            {
                return i;
            }
        }

        return leages.Length - 1;
    }
    public void ShowLB()
    {
        // Panel.Show fills its rows from users as they stand, before the MakeLeage call that
        // follows.
        panel.Show();
        MakeLeage();
        GameManager.mainMenu.SetHeader(leages[indexLeage].name);
    }
    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        switch (_state)
        {
            case GameManager.State.LeaderBord:
                ShowLB();
                break;
            case GameManager.State.MainMenu:
            case GameManager.State.Card:
            case GameManager.State.Upgrade:
            case GameManager.State.Shop:
            case GameManager.State.GamePlay:
            case GameManager.State.Game_Merge:
                panel.Hide();
                break;
        }
    }

    [Serializable]
    public class User
    {
        public string name;
        public int cup;
        public int rank;
    }
    [Serializable]
    public class Leage
    {
        public string name;
        public int maxCup;
        public int countUser;
    }

    [Serializable]
    public class LerpFloat
    {
        public float nowValue;
        private float StartValue;
        private float target;
        private float timeFilling;
        private float timer;

        /// <summary>
        /// The animation starts from the value currently shown. When _isLeft is true, the target is
        /// negated.
        /// </summary>
        public void Set(float _target, float _time, bool _isLeft)
        {
            this.StartValue = nowValue;
            this.timer = 0;
            this.timeFilling = _time;
            this.target = _target * ((_isLeft == true) ? -1 : 1);
        }

        /// <summary>
        /// Mathf.Lerp clamps its factor to 0 to 1, so once timer passes timeFilling the value stays
        /// on target while timer keeps growing.
        /// </summary>
        public void Calculate()
        {
            this.nowValue = Mathf.Lerp(StartValue, target, this.timer / (this.timeFilling));
            this.timer += Time.deltaTime;
        }
    }
}
