/*
 * Opens the wheel and shows its countdown on the button. Start wires the click and runs
 * spiner.Init, so the wheel's setup runs from this button's Start.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Spiner
{
    public class SpinerBtn : MonoBehaviour
    {
        #region Variables
        public Button spiner_btn;
        public RTLTextMeshPro timer_txt;
        public Spiner spiner;
        #endregion
        #region MonoBehaviour
        public void Start(){
            spiner_btn.onClick.RemoveAllListeners();
            spiner_btn.onClick.AddListener(ShowSpiner);
            spiner.Init();
        }
        void FixedUpdate()
        {
            UpdateTimer();
        }
        #endregion
        #region Functions
        public void ShowSpiner()
        {
            spiner.Show();
        }

        void UpdateTimer()
        {
            // While the panel is open this skips both the timer step and the label. Otherwise it
            // steps spiner.timer itself on each fixed frame and shows the remaining time, or the
            // ready label.
            if (spiner.show)
            {
                return;
            }
            spiner.timer.FixedUpdate();
            switch (spiner.state)
            {
                case Spiner.State.SeeFree:
                case Spiner.State.SeeAds:
                    timer_txt.text = spiner.timer.TimeRemindStr;
                    break;
                case Spiner.State.Ready:
                    timer_txt.text = "آماده";
                    break;
            }
        }
        #endregion
    }
}
