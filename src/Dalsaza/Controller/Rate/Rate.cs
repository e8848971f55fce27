/*
 * Shows a rate prompt and, when the player accepts, opens this app's store comment page through an
 * Android ACTION_VIEW intent built from Application.identifier. Whether the prompt may show is
 * decided from values kept in PlayerPrefs, so the decision carries across sessions. Once RateUs
 * has run, Show does nothing again. With oneShow the prompt opens at most once; otherwise each
 * Show call counts up, and the prompt opens from the countShow-th call on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.Controller.Rate
{
    public class Rate : MonoBehaviour
    {
        public GameObject root;
        [Header("-> UI")]
        public Button accept_btn;
        public Button cancle_btn;
        [Header("-> Data")]
        public int countShow = 5;
        public bool oneShow = false;
        /// <summary>
        /// Persisted Show counter; nothing here resets it.
        /// </summary>
        private int now { get { return PlayerPrefs.GetInt("nowRate", 0); } set { PlayerPrefs.SetInt("nowRate", value); } }
        private bool isRate { get { return PlayerPrefs.GetInt("Rate", 0) == 1; } set { PlayerPrefs.SetInt("Rate", value ? 1 : 0); } }
        private bool isShowed { get { return PlayerPrefs.GetInt("ShowRate", 0) == 1; } set { PlayerPrefs.SetInt("ShowRate", value ? 1 : 0); } }

        private void Awake()
        {
            // RemoveAllListeners drops only listeners added from code, not ones set in the
            // Inspector.
            accept_btn.onClick.RemoveAllListeners();
            accept_btn.onClick.AddListener(RateUs);
            cancle_btn.onClick.RemoveAllListeners();
            cancle_btn.onClick.AddListener(Hide);
        }
        public void Show()
        {
            if (isRate) return;
            if (oneShow)
            {
                if (isShowed) return;
                root.SetActive(true);
                isShowed = true;
            }
            else
            {
                now++;
                if (now >= countShow)
                {
                    root.SetActive(true);
                }
            }
        }
        [ContextMenu("Test Show")]
        void Test()
        {
            Show();
        }
        public void RateUs()
        {
            string url = "";
            {
                url = "myket://comment?id=" + Application.identifier;
            }
            // If any Java call throws, the catch only logs; the player is still marked as rated
            // below and the prompt hides.
            try
            {
                AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));

                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", url);
                intentObject.Call<AndroidJavaObject>("setData", uriObject);
                currentActivity.Call("startActivity", intentObject);
            }
            catch
            {

                print("bazaar or myket nasb nist!");
            }
            isRate = true;
            Hide();
        }
        public void Hide()
        {
            root.SetActive(false);
        }
    }
}
