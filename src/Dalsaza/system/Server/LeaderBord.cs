/*
 * Sends scores to the game server and shows the returned leaderboard in a pooled list. A score is
 * first mapped to a league by its range. ShowLeaderBord stores that league and score, then a
 * coroutine fetches the top rows for that league and score slot. It fills one pooled row per entry
 * with 1-based ranks and adds a row for the player with the rank the server reported. SendScore
 * puts a value into one of five score slots and keeps the reply's data in dataLeader. Requests go
 * to GameCenter.url_Main plus a relative path, with GameCenter.key as the token.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.Tool.ObjectPool;
using Dalsaza.Tool.Request;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Server
{
    public class LeaderBord : MonoBehaviour
    {
        #region Variables

        public Data data;
        public Leage leage;
        public Leage[] leages;
        /// <summary>
        /// Last leaderboard reply, whether from sending a score or from fetching the table;
        /// ShowData draws from it.
        /// </summary>
        public DataLeaderBord dataLeader;
        /// <summary>
        /// The score shown on the player's own row.
        /// </summary>
        public ObscuredInt score;

        [Header("-> UI")]
        public GameObject leaderBord_Panel;
        [Header("-> UI")]
        public GameObject loading_Panel;
        public Image leageIcon_img;
        public LeaderBordShower userShower;

        /// <summary>
        /// Pool of row objects; Init must run before ShowData takes rows from it.
        /// </summary>
        public ObjectPool<LeaderBordShower> poolShower;

        public const string url_SendScore = "games/score";

        /// <summary>
        /// string.Format fills this with game id, row count, score slot name and league name, in
        /// that order.
        /// </summary>
        public const string url_LeaderBord = "games/leader-boards?game_id={0}&count={1}&order_by_key={2}&league={3}";

        /// <summary>
        /// How many rows the table request asks for.
        /// </summary>
        public int countplayer = 10;
        #endregion

        #region SubClass

        [Serializable]
        public class DataLeaderBord
        {
            public List<LeagueLeaderBord> league;
            public DateTime updated_at;
            public int userRank;
        }

        [Serializable]
        public class LeagueLeaderBord
        {
            public UserLeaderBord user;
            public int score_1;
        }

        [Serializable]
        public class RootLeaderBord
        {
            public string status;
            public string message;
            public DataLeaderBord data;
        }

        [Serializable]
        public class UserLeaderBord
        {
            public int id;
            public string username;
            public string data;
        }


        /// <summary>
        /// Only the slot chosen in sendScore gets the value; the other slots are sent as 0.
        /// </summary>
        [SerializeField]
        public class Score
        {
            public int game_id;
            public int score_1;
            public int score_2;
            public int score_3;
            public int score_4;
            public int score_5;
        }

        [SerializeField]
        public class LeaderBordData
        {
            public int game_id;
            public int count;
            public string order_by_key;
            public string league;

        }
        [Serializable]
        public class Data
        {
            public int id;
            public int user_id;
            public int game_id;
            public int score_1;
            public object score_2;
            public object score_3;
            public object score_4;
            public object score_5;
            public DateTime created_at;
            public DateTime updated_at;
        }


        [SerializeField]
        public class Root
        {
            public string status;
            public string message;
            public Data data;
        }


        [Serializable]
        public class Leage
        {
            public string name;
            public Sprite icon;
            public Vector2Int score;
            public int multyplie = 1;

            /// <summary>
            /// The lower bound is inclusive and the upper exclusive: with score (100, 300), both
            /// 100 and 299 match but 300 does not.
            /// </summary>
            public bool Chek(int _score) => 
                _score >= score.x && _score < score.y;
        }

        public enum ScoreType
        {
            score_1,
            score_2,
            score_3,
            score_4,
            score_5
        }

        #endregion

        #region MonoBehaviour
        public void Init() => poolShower.Init();
        #endregion
        #region Functions

        /// <summary>
        /// Every league is checked and the last match wins, so with overlapping ranges the later
        /// one in the array is chosen. A score in no range gives null. With leagues [0,100) and
        /// [100,300), a score of 150 gives the second and 300 gives null.
        /// </summary>
        public Leage FindLeage(int _score)
        {
            Leage _leage = null;
            for (int i = 0; i < leages.Length; i++)
            {
                if (leages[i].Chek(_score))
                {
                    _leage = leages[i];
                }
            }
            return _leage;
        }

        /// <summary>
        /// Relies on leages being in ascending order. It returns the entry after the first one with
        /// the same name, or null when that league is last or its name is not found.
        /// </summary>
        internal Leage FindNextLeage(Leage leage)
        {
            for (int i = 0; i < leages.Length; i++)
            {
                if (leages[i].name == leage.name && i + 1 < leages.Length)
                {
                    return leages[i + 1];
                }
            }
            return null;
        }

        [ContextMenu("Send Score ")]
        public void SendScoreTest()=>
            SendScore(UnityEngine.Random.Range(0, 500),ScoreType.score_1);

        /// <summary>
        /// ObscuredInt keeps the value masked in memory; it becomes a plain int only when it is
        /// copied into the request body.
        /// </summary>
        public void SendScore(ObscuredInt _value,ScoreType _type)
        {
            print("Score : " + _value);
            StartCoroutine(sendScore(_value,_type));
        }

        IEnumerator sendScore(ObscuredInt _value,ScoreType _type)
        {
            LeaderBord.Score score = new LeaderBord.Score();
            score.game_id = SpecialData.GameID;
            switch (_type)
            {
                case ScoreType.score_1:
                score.score_1 = _value;
                break;
                case ScoreType.score_2:
                score.score_2 = _value;
                break;
                case ScoreType.score_3:
                score.score_3 = _value;
                break;
                case ScoreType.score_4:
                score.score_4 = _value;
                break;
                case ScoreType.score_5:
                score.score_5 = _value;
                break;
                default:
                break;
            }
            Put put = new Put();
            // The coroutine waits for the PUT to finish, then parses the reply as the leaderboard
            // envelope.
            yield return put.Send(GameCenter.url_Main+url_SendScore, JsonConvert.SerializeObject(score),GameCenter.key); 
            print(put.result);
            RootLeaderBord _data = JsonConvert.DeserializeObject<RootLeaderBord>(put.result);
            // Any other status leaves dataLeader as it was.
            if(_data.status == "successful"){
                dataLeader = _data.data;
            }
        }


        [ContextMenu("Show Leader Bord")]
        public void ShowLeaderBordTest()
        {
            leaderBord_Panel.SetActive(true);
            ShowLeaderBord(500,ScoreType.score_1);
        }

        public void ShowLeaderBord(ObscuredInt _highScore,ScoreType _type)
        {
            leage = FindLeage(_highScore);
            // score is stored before the league check, so the player's row keeps the latest score
            // even when no table is fetched.
            score = _highScore;
            // A score outside every league has no table to ask for.
            if (leage == null)
                return;
            StartCoroutine(leadeBord(_type));
        }

        IEnumerator leadeBord(ScoreType _type)
        {
            loading_Panel.SetActive(true);
            Get get = new Get();
            // For example, game id 5, 10 rows, score_1 and a league named Gold give
            // games/leader-boards?game_id=5&count=10&order_by_key=score_1&league=Gold; the enum
            // value is written by its name.
            yield return get.Send(GameCenter.url_Main + string.Format(url_LeaderBord,SpecialData.GameID,countplayer,_type,leage.name),GameCenter.key);
            RootLeaderBord _data = JsonConvert.DeserializeObject<RootLeaderBord>(get.result);
            if(_data.status == "successful"){
                dataLeader = _data.data;
                ShowData();
            }
            // The loading panel closes whether or not the reply was successful.
            loading_Panel.SetActive(false);

        }

        public void ShowData()
        {
            // Hiding every pooled row first keeps rows from an earlier, longer table off the
            // screen.
            poolShower.HideAll();
            for (int i = 0; i < dataLeader.league.Count; i++)
            {
                // List order is taken as rank order, so the first entry is shown as rank 1.
                poolShower.EmptyObject.Show(dataLeader.league[i],i+1);
            }
            // The player's row shows the locally stored score, not a server value, beside the
            // server's rank.
            userShower.Show("ME",score,dataLeader.userRank);
        }
        #endregion
    }
}
