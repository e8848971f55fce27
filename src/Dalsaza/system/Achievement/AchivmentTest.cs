/*
 * Test hook that logs and then reports count progress to the achievement chosen by type, through
 * the Achievement singleton.
 */
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using UnityEngine;

namespace Dalsaza.system.Achievement
{
    public class AchivmentTest : MonoBehaviour
    {
        public SpecialData.Achivment type;

        public int count = 1;
        
        public void Use()
        {
            print("Use Achviement " + type.ToString() + " => " + count);
            Singleton<Achievement>.Instance.Use(type, count);
        }
    }
}
