/*
 * Opens the stage timeline panel and shows the timeline number starting from 1. Every stage of the
 * current timeline gets a card state by comparing its position with indexStage: earlier stages are
 * complete, the current one animates, and later ones are empty. The scroll view is then moved
 * toward the current stage.
 */
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StageItemInfoManager : MonoBehaviour
{
    public GameObject root;
    public RTLTextMeshPro indexTimeLine_txt;
    public StageItemInfoController[] items;
    public ScrollRect scroll;
    public Button continue_btn;

    public void Show(TimeLineManager _timeLine)
    {
        continue_btn.onClick.RemoveAllListeners();
        continue_btn.onClick.AddListener(Hide);

        indexTimeLine_txt.text = (_timeLine.indexTimeLine.value + 1).ToString();
        root.SetActive(true);
        for (int i = 0; i < _timeLine.now.stages.Length; i++)
        {
            if(i < _timeLine.now.indexStage.value)
            {
                // The lock flag is true only when i - 1 exceeds indexStage: with indexStage 2,
                // stage 3 stays readable and stage 4 onward shows "???".
                items[i].Show(_timeLine.now.stages[i], 1, i - 1 > _timeLine.now.indexStage.value);
            }
            if(i == _timeLine.now.indexStage.value)
            {
                items[i].Show(_timeLine.now.stages[i], 0, i - 1 > _timeLine.now.indexStage.value);
            }
            if(i > _timeLine.now.indexStage.value)
            {
                items[i].Show(_timeLine.now.stages[i], -1, i - 1 > _timeLine.now.indexStage.value);
            }
        }
        // For example, indexStage 2 of 10 stages gives 2 * 0.0405 + 0.2 = 0.281.
        scroll.horizontalNormalizedPosition = (_timeLine.now.indexStage.value * 0.0405f) + (_timeLine.now.indexStage.value * 1f / _timeLine.now.stages.Length);
    }

    public void Hide()
    {
        root.SetActive(false);
    }
}
