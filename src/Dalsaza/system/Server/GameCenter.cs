/*
 * Holds the persistent server hub: static addresses and HTTP header names, the access token, and
 * links to the leaderboard and user components. The first instance to wake survives scene loads,
 * reads the saved token from PlayerPrefs and starts the user controller, which signs in as a guest
 * when no token is saved. Other scripts reach the token through the static key property. Reading
 * key returns the token in Bearer form for an Authorization header, and setting it writes the new
 * value straight back to PlayerPrefs. The nested classes mirror the JSON of the sign-in reply.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Server
{
    public class GameCenter : MonoBehaviour
    {
        #region Variables

        public static GameCenter instance;
        public static readonly int delaySend = 60;
        #region URLs
        // The GAME_SERVER_URL setting (e.g. the loopback server stand-in) overrides the address.
        public static readonly string url_Main = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://scores.example/";
        public static readonly string url_Guest = "https://203.0.113.10:8011/auth/guest/signin";
        public static readonly string url_SendScore = "https://203.0.113.10:8011/games/score";
        public static readonly string url_Register = "https://portal.example/api/user/register";
        public static readonly string url_Activity = "https://portal.example/api/gameanalytic/activity";
        public static readonly string url_GameAnalytic = "https://portal.example/api/gameanalytic/multi";
        public static readonly string url_SaveDataUser = "https://portal.example/api/data/user/set";
        public static readonly string url_LoadDataUser = "https://portal.example/api/data/user/get";
        public static readonly string url_SaveDataGame = "https://portal.example/api/data/game/set";
        public static readonly string url_LoadDataGame = "https://portal.example/api/data/game/get";
        public static readonly string url_ChekVersion = "https://portal.example/api/game/version/chek";
        public static readonly string url_GetAds = "https://portal.example/api/game/ads/get";
        public static readonly string url_SetDataAds = "https://portal.example/api/game/ads/setData";
        #endregion
        #region Http
        public static readonly string ApplicationJson = "application/json";
        public static readonly string PostString = "POST";
        public static readonly string PutString = "PUT";
        public static readonly string AuthorizationUser = "Authorization";
        public static readonly string ContentType = "Content-Type";
        #endregion

        /// <summary>
        /// Raw token without the Bearer prefix. Awake fills it from PlayerPrefs, and it is replaced
        /// through key after a guest sign-in.
        /// </summary>
        private static string _key;
        public static string key
        {
            set
            {
                _key = value;
                print("Key updated");
                PlayerPrefs.SetString("ldknawoin_159", _key);
            }
            // Reads give "Bearer " followed by the raw token, ready to send as the Authorization
            // value.
            get => "Bearer " + _key;
        }
        /// <summary>
        /// True once a non-empty token has been saved, which is what keeps UserController from
        /// signing in again.
        /// </summary>
        public static bool IsRegister
        {
            get => PlayerPrefs.GetString("ldknawoin_159") != string.Empty;
        }
        [Header("-> Data")]
        public bool dontDestory;
        /// <summary>
        /// UserController sets this for the span of the guest sign-in request.
        /// </summary>
        public static bool loading;

        [Header("-> LeaderBord")]
        public LeaderBord leaderBord;

        [Header("-> User")]
        public UserController user;

        [Header("-> Loading")]
        public Image progesbarLoading_img;
        public Text version_txt;
        public Text playerId_txt;
        public Text loading_txt;
        #endregion
        #region SubClass
        /// <summary>
        /// Payload of a guest sign-in reply; access_token is the part kept as the session token.
        /// </summary>
        public class Data
        {
            public string access_token { get; set; }
            public Game game { get; set; }
            public User user { get; set; }
            public UserGameProfile user_game_profile { get; set; }
        }

        public class Game
        {
            public int id { get; set; }
            public string name { get; set; }
            public int player_count { get; set; }
            public bool score_1 { get; set; }
            public bool score_2 { get; set; }
            public bool score_3 { get; set; }
            public bool score_4 { get; set; }
            public bool score_5 { get; set; }
            public string mandatory_update { get; set; }
            public string current_version { get; set; }
            public DateTime created_at { get; set; }
            public DateTime updated_at { get; set; }
        }

        /// <summary>
        /// Envelope of the reply; callers act only when status reads "successful".
        /// </summary>
        public class Root
        {
            public string status { get; set; }
            public string message { get; set; }
            public Data data { get; set; }
        }

        public class User
        {
            public int id { get; set; }
            public string username { get; set; }
            public string device_id { get; set; }
            public object unique_id { get; set; }
            public object data { get; set; }
            public string role { get; set; }
            public DateTime created_at { get; set; }
            public DateTime updated_at { get; set; }
        }

        public class UserGameProfile
        {
            public object data { get; set; }
            public DateTime updated_at { get; set; }
            public DateTime created_at { get; set; }
        }



        /// <summary>
        /// Request body for guest sign-in: the device identifier and the game id.
        /// </summary>
        public class ConfigUSer
        {
            public string device_id;
            public int game_id;
        }

        #endregion
        #region MonoBehaviour

        public void Awake()
        {
            print("-----------< Game Server >----------");
            // A second hub is removed only when its dontDestory flag is set; otherwise it stays in
            // the scene without taking over instance.
            if (instance != null)
            {
                if (dontDestory)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                // The first hub persists across scenes and loads the saved token into _key before
                // user.Init, so requests made before a new sign-in finishes already carry it.
                DontDestroyOnLoad(gameObject);
                _key = PlayerPrefs.GetString("ldknawoin_159");
                print("Key loaded");
                instance = this;
                user.Init();
            }
            // This runs on every hub that wakes, including a copy just marked for destruction,
            // since Destroy takes effect at the end of the frame.
            leaderBord.Init();
        }


        #endregion
    }
}
