/*
 * Tracks the current tutorial step, loaded from and saved to Data under "Tutorial", and notifies
 * TutorialController listeners. There is one ActionUpdate slot per Tutorial value, and each
 * controller registers in the slot for its own step. Every change of step calls all slots with the
 * new step. Next acts only when passed the current step, so callers may call it at any time
 * without skipping ahead.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Dalsaza.Helper.Singleton;
using static Dalsaza.SpecialData;
using GameAnalyticsSDK;

public class TutorialManager : Singleton<TutorialManager>
{
    [Serializable]
    public class Item
    {
        public string name;
    }
    [Serializable]
    public class ActionUpdate
    {
        public UnityAction<Tutorial> updateAction;
    }

    private bool init = false;
    public bool showEditor = true;
    public Tutorial state;
    public Item[] tutorials;
    public ActionUpdate[] updateAction;

    public void Init()
    {
        OnEnable();
    }

    public void OnEnable()
    {
        // OnEnable and Init share this guard, so setup runs once whichever is called first, and
        // AddAction or RemoveAction may trigger it early.
        if(init){return;}
        init = true;

        updateAction = new ActionUpdate[Enum.GetValues(typeof(Tutorial)).Length];
        for (int i = 0; i < updateAction.Length; i++)
        {
            updateAction[i] = new ActionUpdate();
        }
        if(Application.isEditor)
        {
            if (showEditor)
            {
                this.state = (Tutorial)Data.instance.GetInt("Tutorial", 0);                
            }
            else
            {
                // In the editor, clearing showEditor jumps straight to Tutorial.End.
                this.state = Tutorial.End;
            }
        }
        else
        {
            this.state = (Tutorial)Data.instance.GetInt("Tutorial", 0);
        }
        CallUpdateAction();
    }
    public void Next(Tutorial _state)
    { 
        if(state == _state)
        {
            // At the last entry of tutorials the step stays put and only the event is logged;
            // otherwise it moves to the next enum value. For example, with 5 tutorials, step 3
            // moves to 4 and step 4 stays at 4.
            if((int)_state + 1 == tutorials.Length)
            {
                GameAnalytics.NewDesignEvent("Tutorial:" + ((int)_state).ToString() + "_" + _state.ToString());
                print("Edn Tutorial");
            }
            else
            {
                GameAnalytics.NewDesignEvent("Tutorial:" + ((int)_state).ToString() + "_" + _state.ToString());
                state = (Tutorial)((int)_state + 1);
                CallUpdateAction();
            }
            Data.instance.SetInt("Tutorial", (int)state);
            Data.instance.Save();
        }
    }

    public void AddAction(TutorialController _tutorial)
    {
        if(!init)
        {
            Init();
        }
        updateAction[(int)_tutorial.state].updateAction += _tutorial.UpdateState;        
        // Pushes the current step at once, so a new controller does not wait for the next change.
        _tutorial.UpdateState(state);

    }
    public void RemoveAction(TutorialController _tutorial)
    {
        if(!init)
        {
            Init();
        }
        updateAction[(int)_tutorial.state].updateAction -= _tutorial.UpdateState;
    }

    public void CallUpdateAction()
    {
        // The slots of other steps are called first, and the current step's slot is called last.
        for (int i = 0, n = updateAction.Length; i < n; i++)
        {
            if (i != (int)state)
            {
                if(updateAction[i].updateAction != null)
                {
                    updateAction[i].updateAction(state);                    
                }
            }
        }

        if(updateAction[(int)state].updateAction != null)
        {
            updateAction[(int)state].updateAction(state);
        }
    }
}
