/*
 * Contract for components that save their state and react to being enabled and disabled.
 */
namespace Dalsaza.Tool.Event
{
    public interface IEventManager
    {
        void Save();

        void OnEnable();

        void OnDisable();
    }
}
