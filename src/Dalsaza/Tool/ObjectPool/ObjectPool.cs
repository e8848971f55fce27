using System;
using UnityEngine;

namespace Dalsaza.Tool.ObjectPool
{
    /// <summary>
    /// Copies of prefab kept under parent. An item is free while its GetState() is false; the
    /// caller's own Show/Born activates it.
    /// </summary>
    [Serializable]
    public class ObjectPool<T> where T : Component, ObjectPoolInterface
    {
        public T prefab;
        public Transform parent;
        public int count;
        [NonSerialized] T[] items;
        [NonSerialized] bool init;

        /// <summary>
        /// Scene-made pools keep their serialized fields and are built by Init.
        /// </summary>
        public ObjectPool() { }

        public ObjectPool(T _prefab, Transform _parent, int _count)
        {
            prefab = _prefab;
            parent = _parent;
            count = _count;
            Init();
        }

        public T[] Items => items ?? (items = new T[0]);
        public int lengthItems => Items.Length;

        /// <summary>
        /// Builds count hidden copies; later calls do nothing until the pool is cleared.
        /// </summary>
        public void Init()
        {
            if (init)
                return;
            init = true;
            for (int i = 0; i < count; i++)
                Add();
        }

        public void HideAll()
        {
            for (int i = 0, len = lengthItems; i < len; i++)
                items[i].Hide();
        }

        /// <summary>
        /// First free item; when all are in use the pool grows by one hidden copy.
        /// </summary>
        public T EmptyObject
        {
            get
            {
                for (int i = 0, len = lengthItems; i < len; i++)
                {
                    if (!items[i].GetState())
                        return items[i];
                }
                return Add();
            }
        }

        T Add()
        {
            T item = parent == null ? UnityEngine.Object.Instantiate(prefab) : UnityEngine.Object.Instantiate(prefab, parent);
            item.Hide();
            items = Items;
            Array.Resize(ref items, items.Length + 1);
            items[items.Length - 1] = item;
            return item;
        }

        /// <summary>
        /// Destroys every copy and empties the pool; Init may build it again.
        /// </summary>
        public void DestoryAll()
        {
            for (int i = 0, len = lengthItems; i < len; i++)
            {
                if (items[i] != null)
                    UnityEngine.Object.Destroy(items[i].gameObject);
            }
            items = new T[0];
            init = false;
        }

        public void Clear() => DestoryAll();
    }
}
