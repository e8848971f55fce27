/*
 * Holds one effect pool per Particle value and shows an effect from the matching pool at a given
 * position.
 */
using Dalsaza.Tool.ObjectPool;
using UnityEngine;
using static Dalsaza.SpecialData;
using System;

public class EffectManager : StateBase
{

    [Serializable]
    public class Item
    {
        public string name;
        public ObjectPool<EffectController> pool;
        public void Init()
        {
            pool.Init();
        }
    }
    /// <summary>
    /// Indexed by casting Particle to int, so the order of items has to follow the enum's values.
    /// </summary>
    public Item[] items;

    /// <summary>
    /// Every pool has to be initialized here before Show is used.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < items.Length; i++) 
        {
            items[i].Init();
        }
    }

    public void Show(Particle _type, Vector2 _pos)
    {
        items[(int)_type].pool.EmptyObject.Show(_pos);
    }
    public void Show(Particle _type, Vector2 _pos,string _value)
    {
        items[(int)_type].pool.EmptyObject.Show(_pos, _value);
    }

}
