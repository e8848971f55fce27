/*
 * Game-wide constants and the enums that name sounds, language keys, currencies, particles,
 * tutorial steps and the like. Enums with explicit values are numbered in blocks of a thousand,
 * and each block's thousands digit matches a member of the matching Category enum:
 * Sound.Category.Music is 1 and Sound.Music starts at 1000; Language.Category.Cards is 3 and
 * Language.Cards runs from 3000. The other enums take implicit values from 0 in listed order, so
 * inserting or reordering members shifts the numbers after them.
 */
namespace Dalsaza
{
    public class SpecialData
    {
        /// <summary>
        /// Static readonly rather than const, so code in other assemblies reads these at run time
        /// instead of keeping a compiled-in copy.
        /// </summary>
        public static readonly int GameID = 2;
        public static readonly string keyGame = "YOUR_GAME_KEY";
        /// <summary>
        /// A single entry whose name, Main, matches the only member of Ads.
        /// </summary>
        public static readonly string ads = "[{|name|:|Main|,|key|:|YOUR_AD_KEY|}]";
        public static readonly string keyAds = "YOUR_ADS_SECRET";
        public static readonly string GameName = "test";

        public class Sound
        {
            /// <summary>
            /// Sfx is 0 and Music is 1, the thousands digit of the Sfx values (0 to 22) and of the
            /// Music value (1000), so a sound id divided by 1000 gives its category.
            /// </summary>
            public enum Category
            {
                Sfx,
                Music,
            }
            public enum Music
            {
                /// <summary>
                /// Only None exists, at 1000, so it shares no number with any Sfx member.
                /// </summary>
                None = 1000
            }

            /// <summary>
            /// Explicit and contiguous from 0 to 22; None is 0, the default of an unset field.
            /// </summary>
            public enum Sfx
            {
                None = 0,
                Gun_Attack = 1,
                Arrow_Attack = 2,
                First_Sifi_Attack = 3,
                DestoryBase = 4,
                Bludgening_Attack = 5,
                Bow_Release = 6,
                Button = 7,
                Cannon_Impact = 8,
                Cannon_Shoot = 9,
                Coin_Drop = 10,
                Coin_Gaint = 11,
                Laser_Attack = 12,
                Lose = 13,
                Musket_Acttack = 14,
                Pierce_Attack = 15,
                Slashing_Attack = 16,
                Ambient_1_5 = 17,
                Ambient_6 = 18,
                Start_GamePlay = 19,
                Stone_Attack = 20,
                Tank_Attack = 21,
                Win = 22
            }
        }
        public class Language
        {
            /// <summary>
            /// Age, Info and StageName each hold the same twelve names, T01 and T02 with S01 to
            /// S06, at the same offset from their block: T02_S03 is 1008 in StageName, 4008 here
            /// and 5008 in Info.
            /// </summary>
            public enum Age
            {
                T01_S01 = 4000,
                T01_S02 = 4001,
                T01_S03 = 4002,
                T01_S04 = 4003,
                T01_S05 = 4004,
                T01_S06 = 4005,
                T02_S01 = 4006,
                T02_S02 = 4007,
                T02_S03 = 4008,
                T02_S04 = 4009,
                T02_S05 = 4010,
                T02_S06 = 4011
            }
            /// <summary>
            /// Runs 3000 to 3021 with no gaps, as Category.Cards is 3.
            /// </summary>
            public enum Cards
            {
                Wooden_Shield = 3000,
                Viking_Helmet = 3001,
                Health_Potion = 3002,
                Metal_Armor = 3003,
                Battle_Axe = 3004,
                War_Axe = 3005,
                Hammer = 3006,
                Sword = 3007,
                Justice_Shield = 3008,
                Samurai_Helmet = 3009,
                Mega_Sword = 3010,
                Rapid_Bow = 3011,
                Common = 3012,
                Rare = 3013,
                Epic = 3014,
                Legendry = 3015,
                Justice_Swords = 3016,
                Mace = 3017,
                Special_Shield = 3018,
                Immune_System = 3019,
                Deadly_Poison = 3020,
                Castle = 3021
            }
            public enum Category
            {
                /// <summary>
                /// Default is 0, and each other member n pairs with the enum of the same name
                /// numbered from n times 1000; for example, StageName 1 pairs with 1000 to 1011.
                /// </summary>
                Default = 0,
                StageName = 1,
                Soldiers = 2,
                Cards = 3,
                Age = 4,
                Info = 5
            }
            /// <summary>
            /// Runs 0 to 67 with no gaps. UpgradeData.Name holds one of these, and Unity stores
            /// such a field as its number in the asset, so renumbering a member changes which text
            /// existing upgrades show.
            /// </summary>
            public enum Default
            {
                Play = 0,
                Battle = 1,
                Defeat_Enemy = 2,
                Spawn_First_Soldier = 3,
                Spawn_Second_Soldier = 4,
                Spawn_Third_Soldier = 5,
                Spawn_Units = 6,
                Watch_Ads = 7,
                Daily = 8,
                Card = 9,
                Cards = 10,
                Shop = 11,
                Loading = 12,
                Upgrades = 13,
                Evolution = 14,
                Evolve = 15,
                Timeline = 16,
                Food_Production = 17,
                Base_Health = 18,
                Level = 19,
                Evolve_to_unlock_better_units = 20,
                Evolving_will_reset_your_progress = 21,
                Coins_collected = 22,
                Upgrade = 23,
                All_Unit_Damage = 24,
                All_Unit_HP = 25,
                Name_Money = 26,
                Lose = 27,
                Win = 28,
                Collect_reward = 29,
                Collect = 30,
                Travel_To_Next_Timeline = 31,
                GO = 32,
                Pause = 33,
                Mainmenu = 34,
                Continu = 35,
                Setting = 36,
                Sound = 37,
                Contact_US = 38,
                Telegram = 39,
                Ieita = 40,
                Detail_Travel = 41,
                Make = 42,
                Capecity = 43,
                Rate = 44,
                Rate_Game = 45,
                Yes = 46,
                Stage_3 = 47,
                Stage_5 = 48,
                Timeline_2 = 49,
                Place_Your_ADS = 50,
                Free_Ads = 51,
                Change_Enemy = 52,
                Energy = 53,
                Fill_Energy = 54,
                Buy = 55,
                Full = 56,
                Batlle = 57,
                LeaderBord = 58,
                Rank = 59,
                Cup = 60,
                Name = 61,
                Set_Name = 62,
                Submit = 63,
                Unlock_Stage_03 = 64,
                Challange = 65,
                SpecialPack_Noroz = 66,
                Spe = 67
            }

            public enum Info
            {
                T01_S01 = 5000,
                T01_S02 = 5001,
                T01_S03 = 5002,
                T01_S04 = 5003,
                T01_S05 = 5004,
                T01_S06 = 5005,
                T02_S01 = 5006,
                T02_S02 = 5007,
                T02_S03 = 5008,
                T02_S04 = 5009,
                T02_S05 = 5010,
                T02_S06 = 5011
            }

            /// <summary>
            /// Runs 2000 to 2056 without gaps: three entries per stage name for T01 and T02, then
            /// S1 to S3 at 2036 to 2038, then T03, which has no entries in StageName, Age or Info.
            /// </summary>
            public enum Soldiers
            {
                T01_S01_S1 = 2000,
                T01_S01_S2 = 2001,
                T01_S01_S3 = 2002,
                T01_S02_S1 = 2003,
                T01_S02_S2 = 2004,
                T01_S02_S3 = 2005,
                T01_S03_S1 = 2006,
                T01_S03_S2 = 2007,
                T01_S03_S3 = 2008,
                T01_S04_S1 = 2009,
                T01_S04_S2 = 2010,
                T01_S04_S3 = 2011,
                T01_S05_S1 = 2012,
                T01_S05_S2 = 2013,
                T01_S05_S3 = 2014,
                T01_S06_S1 = 2015,
                T01_S06_S2 = 2016,
                T01_S06_S3 = 2017,
                T02_S01_S1 = 2018,
                T02_S01_S2 = 2019,
                T02_S01_S3 = 2020,
                T02_S02_S1 = 2021,
                T02_S02_S2 = 2022,
                T02_S02_S3 = 2023,
                T02_S03_S1 = 2024,
                T02_S03_S2 = 2025,
                T02_S03_S3 = 2026,
                T02_S04_S1 = 2027,
                T02_S04_S2 = 2028,
                T02_S04_S3 = 2029,
                T02_S05_S1 = 2030,
                T02_S05_S2 = 2031,
                T02_S05_S3 = 2032,
                T02_S06_S1 = 2033,
                T02_S06_S2 = 2034,
                T02_S06_S3 = 2035,
                S1 = 2036,
                S2 = 2037,
                S3 = 2038,
                T03_S01_S1 = 2039,
                T03_S01_S2 = 2040,
                T03_S01_S3 = 2041,
                T03_S02_S1 = 2042,
                T03_S02_S2 = 2043,
                T03_S02_S3 = 2044,
                T03_S03_S1 = 2045,
                T03_S03_S2 = 2046,
                T03_S03_S3 = 2047,
                T03_S04_S1 = 2048,
                T03_S04_S2 = 2049,
                T03_S04_S3 = 2050,
                T03_S05_S1 = 2051,
                T03_S05_S2 = 2052,
                T03_S05_S3 = 2053,
                T03_S06_S1 = 2054,
                T03_S06_S2 = 2055,
                T03_S06_S3 = 2056,
            }

            public enum StageName
            {
                T01_S01 = 1000,
                T01_S02 = 1001,
                T01_S03 = 1002,
                T01_S04 = 1003,
                T01_S05 = 1004,
                T01_S06 = 1005,
                T02_S01 = 1006,
                T02_S02 = 1007,
                T02_S03 = 1008,
                T02_S04 = 1009,
                T02_S05 = 1010,
                T02_S06 = 1011
            }
        }

        /// <summary>
        /// From here on the values are implicit, counting from 0 in listed order.
        /// </summary>
        public enum Achivment
        {
            Test_01,
        }
        public enum Ads
        {
            Main,
        }
        public enum MaterialLanguage
        {
            Normal,
            OutLineBlack_Shadow,
            Normal_black,
        }
        public enum NameCurrency
        {
            Coin,
            Gem,
            Merge_Currency,
            Merge_Gem,
            Ads,
            Cup,
            Energy
        }
        public enum Particle
        {
            Soldier_death,
            Soldier_Hit_Enemy,
            Soldier_Hit_Friend,
        }
        public enum Reason
        {
            Ads,
            IAP,
        }
        /// <summary>
        /// Start is 0 and End is 16; inserting a member raises the number of End and of every
        /// member after the insertion point.
        /// </summary>
        public enum Tutorial
        {
            Start,
            Set_Name,
            Make_First_Soldier,
            First_Attack,
            Wait_Attack,
            Submit_first_Attack,
            Wait_Merge,
            Tou__Merge,
            First_GameOver,
            Sec_GameOver,
            Three_GameOver,
            ShowCard,
            Tou_Card,
            Ten_Soldier,
            Show_Upgrade,
            Tou_Upgrade,
            End,
        }
    }
}
