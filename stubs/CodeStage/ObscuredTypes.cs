// Stand-in for CodeStage.AntiCheat.ObscuredTypes (ObscuredInt/Float/Bool): plain values with implicit conversions; JSON as plain numbers/bools.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredInt
    {
        /// <summary>
        /// The value is held unencrypted, whereas the real ObscuredInt keeps it encrypted with a
        /// random key and can report memory tampering to its cheating detector.
        /// </summary>
        int value;
        public ObscuredInt(int value) { this.value = value; }
        public static implicit operator int(ObscuredInt o) => o.value;
        public static implicit operator ObscuredInt(int v) => new ObscuredInt(v);
        public static implicit operator ObscuredFloat(ObscuredInt o) => o.value;
        public static ObscuredInt operator ++(ObscuredInt o) => o.value + 1;
        public static ObscuredInt operator --(ObscuredInt o) => o.value - 1;
        public override string ToString() => value.ToString();
    }

    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredFloat
    {
        float value;
        public ObscuredFloat(float value) { this.value = value; }
        public static implicit operator float(ObscuredFloat o) => o.value;
        public static implicit operator ObscuredFloat(float v) => new ObscuredFloat(v);
        public override string ToString() => value.ToString();
    }

    [Serializable, JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredBool
    {
        bool value;
        public ObscuredBool(bool value) { this.value = value; }
        public static implicit operator bool(ObscuredBool o) => o.value;
        public static implicit operator ObscuredBool(bool v) => new ObscuredBool(v);
        public override string ToString() => value.ToString();
    }

    // Newtonsoft reads and writes the obscured types as their plain JSON values.
    public class ObscuredJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(ObscuredInt) || t == typeof(ObscuredFloat) || t == typeof(ObscuredBool);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            switch (value)
            {
                case ObscuredInt i: writer.WriteValue((int)i); break;
                case ObscuredFloat f: writer.WriteValue((float)f); break;
                case ObscuredBool b: writer.WriteValue((bool)b); break;
                default: writer.WriteNull(); break;
            }
        }

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            object v = reader.Value;
            var inv = CultureInfo.InvariantCulture;
            if (t == typeof(ObscuredInt)) return new ObscuredInt(v == null ? 0 : Convert.ToInt32(v, inv));
            if (t == typeof(ObscuredFloat)) return new ObscuredFloat(v == null ? 0 : Convert.ToSingle(v, inv));
            return new ObscuredBool(v != null && Convert.ToBoolean(v, inv));
        }
    }
}
