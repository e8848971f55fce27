/*
 * Panel that lists the achievements, giving each AchivmentData a free pooled row. Start runs its
 * setup only once, guarded by init, and OnEnable calls it directly so the pool and the cached
 * count are ready even before Unity's own Start. Show hides every row and then assigns one per
 * achievement.
 */
using Dalsaza.Helper.Singleton;
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Dalsaza.system.Achievement
{
    public class AchievementUI : MonoBehaviour
    {
        private void Start()
        {
            if (init)
                return;
            
            poolUi.Init();
            poolUi.HideAll();
            achievement = Singleton<Achievement>.Instance;
            // Cached once, so this relies on Achievement.Load having already run.
            countAchievement = achievement.countAchivment;
            init = true;
        }

        public Achievement achievement;
        private bool init;

        [Header("->UI")]
        public GameObject panel;
        public ObjectPool<AchievementItemUi> poolUi;
        public int countAchievement;

        private void OnEnable()
        {
            Start();
            Show();
        }

        public void Show()
        {
            print("Show Achievement");
            panel.SetActive(true);
            poolUi.HideAll();
            for (int i = 0; i < countAchievement; i++)
            {
                // The row is also stored as the data's shower, so later Use calls on that
                // achievement redraw this row.
                achievement.achivments[i].shower = poolUi.EmptyObject;
                achievement.achivments[i].shower.Show(i, achievement.achivments[i]);
            }
        }
    }
}
