using System;
using UnityEngine;

namespace Dalsaza.Tool.Number
{
    /// <summary>
    /// A float kept in Data under the key given to Init; the serialized number is the default
    /// when nothing is saved yet. Number writes only through Set, SaveNumber on every change.
    /// </summary>
    [Serializable]
    public class Number
    {
        [SerializeField] protected float number;
        protected string key;
        [NonSerialized] float? serialized;

        public virtual float value { get => number; set => number = value; }
        public int GetInt => (int)number;

        public void Init(string _key)
        {
            key = _key;
            serialized ??= number;
            number = Data.instance.GetFloat(key, serialized.Value);
        }

        /// <summary>
        /// Nothing is written before Init has given the key.
        /// </summary>
        public void Set(float _value)
        {
            number = _value;
            if (key != null)
                Data.instance.SetFloat(key, number);
        }

        [Serializable]
        public class SaveNumber : Number
        {
            public override float value { get => number; set => Set(value); }
        }
    }
}
