using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.system.Currency;
using static Dalsaza.SpecialData.Language;
using UnityEngine;

[CreateAssetMenu(menuName = "Castle/Mission", fileName = "Mission ")]
public class DailyMissionData : ScriptableObject
{
    public ObscuredInt defaultValue;
    public CurrencyManager.CurrencyNeeded reward;
    public Default title;
    public ObscuredBool addStage = false;
    /// <summary>
    /// With addStage the goal grows with the current stage index. Example: defaultValue 10 at
    /// stage 3 gives 13. The value is fixed when the mission is drawn.
    /// </summary>
    public ObscuredInt GetValue()
    {
        return defaultValue + (addStage ? (int)GameManager.timeLine.now.indexStage.value : 0);
    }
}
