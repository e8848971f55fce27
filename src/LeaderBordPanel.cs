/*
 * Displays the leaderboard list: it takes a pooled row for each entry in the LeaderBord users list
 * and resets the menu header to the localized battle title on close.
 */
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Language;
using static Dalsaza.SpecialData;
using Dalsaza.Tool.ObjectPool;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBordPanel : MonoBehaviour
{
    public GameObject root;
    public LeaderBord lb;
    public Button close_btn;
    public ObjectPool<LeaderBord_Item> Pool;

    public void Awake()
    {
        close_btn.onClick.RemoveAllListeners();
        close_btn.onClick.AddListener(Hide);

        Pool.Init();
    }

    /// <summary>
    /// Hides every pooled row first so that rows from an earlier, longer list do not stay visible.
    /// Rows are marked as the player's by comparing names with lb.username.
    /// </summary>
    public void Show()
    {
        root.SetActive(true);
        Pool.HideAll();

        for (int i = 0, l = lb.users.Count; i < l; i++)
        {
            Pool.EmptyObject.Show(lb.users[i], lb.users[i].name == lb.username);
        }
    }
    public void Hide()
    {
        root.SetActive(false);
        GameManager.mainMenu.SetHeader(Singleton<LanguageController>.Instance.GetString(Language.Default.Battle));
    }
}
