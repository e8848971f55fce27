/*
 * Describes one timeline: its stages, its waves and two saved counters, indexStage for the current
 * stage and indexWave for the furthest wave reached. selecetedWave is the wave being played or
 * browsed. NextStage and PrevStage move it between 0 and indexWave, WinWave advances it, and each
 * move refreshes the environment, menu and base through UpdateShower. Init must run before the
 * saved counters are read.
 */
using Dalsaza.Tool.Number;
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(menuName = "Castle/TimeLine", fileName = "TimeLine ")]
public class TimeLine : ScriptableObject
{
    public string title;
    public Number.SaveNumber indexWave;
    public StageData[] stages;
    [Header("-> Wave")]
    public int selecetedWave;

    public StageData nowStage { get => stages[indexStage.GetInt]; }
    /// <summary>
    /// Reads one past the current stage, so it is only valid while Max is false.
    /// </summary>
    public StageData nextStage { get => stages[indexStage.GetInt + 1]; }
    public Number.SaveNumber indexStage;
    public WaveEnemy[] waves;


    /// <summary>
    /// Indexed by the stage index, not by selecetedWave.
    /// </summary>
    public WaveEnemy lastWave { get => waves[indexStage.GetInt]; }
    public WaveEnemy nowWave { get => waves[selecetedWave]; }
    public WaveEnemy nextWave { get => waves[selecetedWave+1]; } 

    public bool Max
    {
        get => indexStage.value >= stages.Length-1;
    }

    public void Evolve()
    {
        Debug.Log("stage index " + indexStage.value);
        indexStage.value++;
        Debug.Log("stage index " + indexStage.value);

    }
    /// <summary>
    /// Set to 1 once the last wave has been won, and kept per timeline save string.
    /// </summary>
    public int endWave
    {
        get 
        {
          return  Data.instance.GetInt("EndWave_" + GameManager.timeLine.saveString, 0);
        }
        set
        {
            Data.instance.SetInt("EndWave_" + GameManager.timeLine.saveString, value);

        }
    }
    public void Init()
    {
        // Keys come from GameManager.timeLine, so stage progress is kept per timeline index and
        // wave progress per save string.
        indexStage.Init("Stage_" + GameManager.timeLine.indexTimeLine.value);
        indexWave.Init("Wave_" + GameManager.timeLine.saveString);
        selecetedWave = indexWave.GetInt;
        Debug.Log("--------------->" + selecetedWave);
       
    }
    public bool ChekNext
    {
        get
        {
            // Moving forward is allowed only up to the furthest wave reached.
            return ((float)selecetedWave< indexWave.value);
        }
    }
    public bool ChekPrev
    {
        get
        {
            return  (selecetedWave > 0);
        }
    }

    public void NextStage()
    {
        if (ChekNext)
        {
            selecetedWave++;
            UpdateShower();
        }
    }
    public void PrevStage()
    {
        if (ChekPrev )
        {
            selecetedWave--;
            UpdateShower();
        }
    }
    public void UpdateShower()
    {
        GameManager.enviroment.Init();
        GameManager.mainMenu.UpdateWave();
        GameManager.level.UpdateBase();
    }
    internal void WinWave()
    {
        // After the last wave it stays put: with 10 waves, winning wave 9 keeps 9 and sets endWave
        // to 1.
        if(selecetedWave<waves.Length-1)
        {
            selecetedWave++;
        }
        else
        {
            selecetedWave = waves.Length - 1; endWave = 1;
        }
        // indexWave only rises, so replaying an earlier wave keeps the record.
        if (selecetedWave > indexWave.value)
        {
            indexWave.value = (float)selecetedWave;
        }
        Debug.Log("--------------->" + selecetedWave);
        UpdateShower();
    }
}
