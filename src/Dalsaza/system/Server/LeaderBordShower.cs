/*
 * One row of the leaderboard, used as a pooled object. Show fills name, score and rank text and
 * activates the row, Hide deactivates it, and GetState reports whether the row is active.
 */
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Server
{
    public class LeaderBordShower : MonoBehaviour , ObjectPoolInterface
    {
        #region Variables
        #region UI
        public RTLTextMeshPro name_txt;
        public RTLTextMeshPro score_txt;
        public RTLTextMeshPro rank_txt;
        #endregion
        #endregion
        #region Functions
        /// <summary>
        /// Server entries always show score_1, whatever slot the table was ordered by; the other
        /// overload takes any label and score.
        /// </summary>
        public void Show(LeaderBord.LeagueLeaderBord _user,int _rank){
            gameObject.SetActive(true);
            name_txt.text = _user.user.username;
            score_txt.text = _user.score_1.ToString();
            rank_txt.text = _rank.ToString();
        }

        public void Show(string _user,int _score,int _rank){
            gameObject.SetActive(true);
            name_txt.text = _user;
            score_txt.text = _score.ToString();
            rank_txt.text = _rank.ToString();
        }

        public bool GetState()
        {
            return gameObject.activeSelf;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
        #endregion
    }
}
