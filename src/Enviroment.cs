using Dalsaza.SpecialData;
using UnityEngine;

public class Enviroment : MonoBehaviour
{
    [Header("-> Enviroment")]
    public Transform parentEnvi;
    public GameObject baseObj;
   
    public void Hide()
    {
        
    }
    public void Show()
    {
        if(baseObj != null)
        {
            baseObj.SetActive(true);
        }
        
    }
    
    /// <summary>
    /// Swaps in the wave's background, replacing any existing one.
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

    internal void Init()
    {
    }
}
