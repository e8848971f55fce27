using UnityEngine;
using Dalsaza.Tool.Number;
using TMPro;
using static Dalsaza.Tool.Number.Number;
using Dalsaza.Client.Sound;

/// <summary>
/// Progress within one timeline: the current stage and the wave inside it.
/// </summary>
public class TimeLine : StateBase
{
    public Number indexStage;
    public Number wave;

    public StageData nowStage { get { return stages[indexStage.GetInt]; } }
    public Wave nowWave { get { return nowStage.waves[wave.GetInt]; } }

    public int Length = 1;
    [SerializeField] StageData[] stages;
    public void Init()
    {
        indexStage.Init("Stage");
        wave.Init("Wave");
        ResetWave();
    }
    /// <summary>
    /// After the last wave of a stage, wave wraps to 0 and the stage index moves on, e.g. wave 2 of
    /// 3 waves becomes stage+1, wave 0.
    /// </summary>
    public void WinWave()
    {
        wave.value++;
        if (wave.value >= nowStage.waves.Length)
            NextStage();
        UpdateShower();
    }

    private void NextStage()
    {
        wave.value = 0;
        indexStage.Set(indexStage.value + 1);
    }
    private void ResetWave()
    {
        indexStage.Set(indexStage.value);
        wave.Set(wave.value);
        UpdateShower();
    }
}
