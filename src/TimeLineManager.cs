/*
 * Selects the current timeline from a saved, ever-growing index. The index wraps modulo the number
 * of timelines, so index 5 with 3 timelines gives times[2]. Init must run first: it sets length,
 * loads the saved index under "TimeLine", initialises each timeline and refreshes the current
 * one's display.
 */
using Dalsaza.Tool.Number;
using UnityEngine;

public class TimeLineManager : MonoBehaviour
{
    [Header("-> TimeLine")]
    public Number.SaveNumber indexTimeLine;
    public TimeLine[] times;

    public int length;
    /// <summary>
    /// Timeline index and current stage index joined by "__".
    /// </summary>
    public string saveString { get { return indexTimeLine.value + "__" + now.indexStage.value; } }

    public TimeLine now { get { return times[indexTimeLine.GetInt % length]; } }
    public StageData nowStage { get { return times[indexTimeLine.GetInt % length].nowStage; } }

    public void Init()
    {
        length = times.Length;
        indexTimeLine.Init("TimeLine");
        for (int i = 0; i < times.Length; i++)
        {
            times[i].Init();
        }
        now.UpdateShower();
    }

    internal void WinWave()
    {
        now.WinWave();
    }

    /// <summary>
    /// Only increments; wrapping happens when now is read.
    /// </summary>
    internal void NextTimeLine()
    {
        indexTimeLine.value++;
    }
}
