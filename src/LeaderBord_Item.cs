/*
 * One pooled leaderboard row. It reports being in use through activeSelf, shows a user's rank,
 * name and cups, and uses a different background sprite for the player's own row.
 */
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBord_Item : MonoBehaviour,ObjectPoolInterface
{
    public RTLTextMeshPro rank_txt;
    public RTLTextMeshPro name_txt;
    public RTLTextMeshPro cup_txt;
    public Image back_img;
    public Sprite playerBack_sr;
    public Sprite otherBack_sr;
    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

   
    /// <summary>
    /// Activating the row here is what marks it as in use for GetState.
    /// </summary>
    public void Show(LeaderBord.User _user,bool _player)
    {
        gameObject.SetActive(true);
        rank_txt.text = _user.rank.ToString();
        name_txt.text = _user.name.ToString();
        cup_txt.text = _user.cup.ToString();

        if (_player)
        {
            back_img.sprite = playerBack_sr;
        }
        else
        {
            back_img.sprite = otherBack_sr;
        }
    }
}
