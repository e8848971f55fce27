/*
 * Base for components whose UpdateAction receives GameManager state changes while enabled.
 */
using UnityEngine;

public class StateBase : MonoBehaviour
{
    public virtual void OnEnable()
    {
        GameManager.AddAction(UpdateAction);
    }
    public virtual void OnDisable()
    {
        GameManager.RemoveAction(UpdateAction);
    }

    public virtual void UpdateAction(GameManager.State _state)
    {

    }
}
