/*
 * Contract for pooled items: GetState tells whether one is in use, and Hide frees it.
 */
namespace Dalsaza.Tool.ObjectPool
{
    public interface ObjectPoolInterface
    {
        bool GetState();

        void Hide();
    }
}
