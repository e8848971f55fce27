/*
 * A wave asset: spawn entries with a soldier type, a delay and a count, plus the stage, ambient
 * sound, background, base object and hp it uses.
 */
using BreakInfinity;
using UnityEngine;
using static Dalsaza.SpecialData.Sound;
[CreateAssetMenu(menuName = "Castle/WaveData", fileName = "Wave")]
public class WaveEnemy : ScriptableObject
{
    [System.Serializable]
    public class Wave
    {
        public Type soldier;
        public float delay = 5;
        public int count = 1;
    }
    /// <summary>
    /// These three values are the cases StageData.GetSoldier maps to soldiers[0] to soldiers[2].
    /// </summary>
    public enum Type
    {
        Soldier_01,
        Soldier_02,
        Soldier_03
    }
    public StageData stage;
    public Sfx ambient_sfx;
    public GameObject backGround;
    public GameObject baseObj;
    public Wave[] waves;
    public BreakInfinity.BigDouble hp = BigDouble.MakeBigDouble("1E2");
}
