/*
 * Shows the battle background: it swaps in a freshly instantiated backGround prefab for a wave
 * under parentEnvi, and it can toggle that instance without destroying it.
 */
using static Dalsaza.SpecialData;
using UnityEngine;

public class Enviroment : MonoBehaviour
{
    [Header("-> Enviroment")]
    public Transform parentEnvi;
    public GameObject baseObj;
   
    public void Hide()
    {
        if(baseObj != null)
        {
            baseObj.SetActive(false);
        }
    }
    public void Show()
    {
        if(baseObj != null)
        {
            baseObj.SetActive(true);
        }
        
    }
    
    /// <summary>
    /// Destroys any previous background before creating the new one, so only one instance lives
    /// under parentEnvi. The new instance is centred at local zero.
    /// </summary>
    public void Show(StageData _stage,WaveEnemy _wave)
    {
        if(baseObj != null)
        {
            Destroy(baseObj);
            baseObj = null;
        }
        baseObj = Instantiate(_wave.backGround, parentEnvi);
        baseObj.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Shows the background of the selected wave.
    /// </summary>
    internal void Init()
    {
        WaveEnemy wave = GameManager.timeLine.now.nowWave;
        Show(wave.stage, wave);
    }
}
