/*
 * Reacts to tutorial progress on its own object. It registers with TutorialManager while enabled
 * and gets UpdateState calls with the current step.
 */
using UnityEngine;
using UnityEngine.Events;
using Dalsaza.Helper.Singleton;
using static Dalsaza.SpecialData;

public class TutorialController : MonoBehaviour
{
    public Tutorial state;
    [Header("<")]
    public UnityEvent tutorialState;
    [Header(">=")]
    public UnityEvent normalState;
    [Header("==")]
    public UnityEvent inState;
    [Header("!=")]
    public UnityEvent notState;


    public void OnEnable()
    {
        Singleton<TutorialManager>.Instance.AddAction(this);
    }
    public void OnDisable()
    {
        // Checked because the manager may already be gone when this component is disabled.
        if (Singleton<TutorialManager>.Instance != null)
        {
            Singleton<TutorialManager>.Instance.RemoveAction(this);
        }
    }
    /// <summary>
    /// Fires two events per call. The first is inState or notState, depending on equality. The
    /// second is tutorialState while this step is still ahead, otherwise normalState. With state 3
    /// and current step 2, it fires notState and tutorialState; at step 3 it fires inState and
    /// normalState.
    /// </summary>
    public void UpdateState(Tutorial _state)
    {
        if (state == _state)
        {
            if (inState != null)
                inState.Invoke();
        }
        else
        {
            if (notState != null)
                notState.Invoke();
        }
        if (state > _state)
        {
            if (tutorialState != null)
                tutorialState.Invoke();
        }
        else
        {
            if (normalState != null)
                normalState.Invoke();
        }
    }

    /// <summary>
    /// Advances the manager past this controller's own step.
    /// </summary>
    public void Next()
    {
        Singleton<TutorialManager>.Instance.Next(state);
    }
}
