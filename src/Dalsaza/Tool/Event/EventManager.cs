using System;

namespace Dalsaza.Tool.Event
{
    /// <summary>
    /// Game-wide events. Save is raised when the game writes its save, so subscribers
    /// (IEventManager) store their own data first.
    /// </summary>
    public class EventManager
    {
        public static readonly EventManager instance = new EventManager();

        public event Action Save;

        public void CallSave() => Save?.Invoke();
    }
}
