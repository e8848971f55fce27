// Stand-in for BreakInfinity.BigDouble: a double while it fits, past that a mantissa in [1,10) times a power of ten (long), so numbers go past double range.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace BreakInfinity
{
    [Serializable, JsonConverter(typeof(BigDoubleJsonConverter))]
    public struct BigDouble : IComparable<BigDouble>, IEquatable<BigDouble>
    {
        // A number whose power of ten lies inside +-Limit is kept as that double (exponent 0), so sums and
        // products there are exactly double's; past it, value holds the mantissa in [1,10) and exponent the power of ten.
        const long Limit = 300;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        double value;
        long exponent;

        public BigDouble(double value)
        {
            this.value = value;
            exponent = 0;
            if (value != 0 && double.IsFinite(value) && (Math.Abs(value) >= 1e300 || Math.Abs(value) < 1e-300)) Set(value, 0);
        }

        public BigDouble(double mantissa, long exponent)
        {
            value = 0;
            this.exponent = 0;
            Set(mantissa, exponent);
        }

        static double Pow10(long e) => Math.Pow(10, e);

        void Set(double m, long e)
        {
            if (m == 0 || !double.IsFinite(m)) { value = m; exponent = 0; return; }
            m = Split(m, out long shift);
            e += shift;
            if (Math.Abs(e) >= Limit) { value = m; exponent = e; return; }
            // Read back through decimal text, so a saved mantissa 9.9996 with exponent 4 is 99996 again.
            value = double.Parse(m.ToString("R", Inv) + "E" + e.ToString(Inv), NumberStyles.Float, Inv);
            exponent = 0;
        }

        bool Small => exponent == 0;

        public double Mantissa => Small ? Split(value, out _) : value;
        public long Exponent { get { if (!Small) return exponent; Split(value, out long e); return e; } }

        // Mantissa in [1,10) and power of ten, taken from the shortest text of the double: 0.47 -> 4.7 and -1.
        static double Split(double value, out long e)
        {
            e = 0;
            if (value == 0 || !double.IsFinite(value)) return value;
            string r = Math.Abs(value).ToString("R", Inv);
            int ePos = r.IndexOf('E');
            if (ePos >= 0) { e = long.Parse(r.Substring(ePos + 1), NumberStyles.Integer, Inv); r = r.Substring(0, ePos); }
            int dot = r.IndexOf('.');
            string digits = r.Replace(".", "");
            int lead = 0;
            while (digits[lead] == '0') lead++;
            e += (dot < 0 ? r.Length : dot) - 1 - lead;
            digits = digits.Substring(lead);
            double m = double.Parse(digits.Length > 1 ? digits[0] + "." + digits.Substring(1) : digits, NumberStyles.Float, Inv);
            if (m >= 10) { m /= 10; e++; }
            return value < 0 ? -m : m;
        }

        public double ToDouble() => Small ? value : exponent > 308 ? value * double.PositiveInfinity : exponent < -330 ? 0 : value * Math.Pow(10, exponent);

        static BigDouble Raw(double m, long e) { var b = new BigDouble(); b.value = m; b.exponent = e; return b; }

        public static BigDouble MakeBigDouble(string text) => Parse(text);

        public static BigDouble Parse(string text)
        {
            text = text.Trim();
            int e = text.IndexOfAny(new[] { 'e', 'E' });
            if (double.TryParse(text, NumberStyles.Float, Inv, out double d) && double.IsFinite(d) && (d != 0 || e < 0))
                return new BigDouble(d);
            if (e < 0) throw new FormatException("Not a number: " + text);
            return new BigDouble(double.Parse(text.Substring(0, e), NumberStyles.Float, Inv),
                long.Parse(text.Substring(e + 1), NumberStyles.Integer, Inv));
        }

        public static implicit operator BigDouble(double value) => new BigDouble(value);

        public static BigDouble operator -(BigDouble a) => Raw(-a.value, a.exponent);
        public static BigDouble operator ++(BigDouble a) => a + 1;
        public static BigDouble operator --(BigDouble a) => a - 1;

        public static BigDouble operator +(BigDouble a, BigDouble b)
        {
            if (a.Small && b.Small)
            {
                double r = a.value + b.value;
                if (double.IsFinite(r) || !double.IsFinite(a.value) || !double.IsFinite(b.value)) return new BigDouble(r);
            }
            if (a.value == 0) return b;
            if (b.value == 0) return a;
            double ma = a.Mantissa, mb = b.Mantissa;
            long ea = a.Exponent, eb = b.Exponent;
            if (ea < eb) { (ma, mb) = (mb, ma); (ea, eb) = (eb, ea); }
            return ea - eb > 17 ? new BigDouble(ma, ea) : new BigDouble(ma + mb / Pow10(ea - eb), ea);
        }

        public static BigDouble operator -(BigDouble a, BigDouble b) => a + -b;

        public static BigDouble operator *(BigDouble a, BigDouble b)
        {
            if (a.Small && b.Small)
            {
                double r = a.value * b.value;
                if ((double.IsFinite(r) && (r != 0 || a.value == 0 || b.value == 0)) || !double.IsFinite(a.value) || !double.IsFinite(b.value))
                    return new BigDouble(r);
            }
            return new BigDouble(a.Mantissa * b.Mantissa, a.Exponent + b.Exponent);
        }

        public static BigDouble operator /(BigDouble a, BigDouble b)
        {
            if (a.Small && b.Small)
            {
                double r = a.value / b.value;
                if ((double.IsFinite(r) && (r != 0 || a.value == 0)) || b.value == 0 || !double.IsFinite(a.value) || !double.IsFinite(b.value))
                    return new BigDouble(r);
            }
            return new BigDouble(a.Mantissa / b.Mantissa, a.Exponent - b.Exponent);
        }

        public static BigDouble Abs(BigDouble value) => Raw(Math.Abs(value.value), value.exponent);

        public static BigDouble Round(BigDouble value) => value.Small ? new BigDouble(Math.Round(value.value)) : value.exponent > 0 ? value : default;
        public static BigDouble Ceiling(BigDouble value) => value.Small ? new BigDouble(Math.Ceiling(value.value)) : value.exponent > 0 ? value : value.value > 0 ? 1 : default;

        public static BigDouble Pow(BigDouble value, double power)
        {
            if (value.Small)
            {
                double r = Math.Pow(value.value, power);
                if (double.IsNaN(r) || (double.IsFinite(r) && r != 0) || value.value == 0 || !double.IsFinite(value.value)) return new BigDouble(r);
            }
            double m = value.Mantissa;
            if (m < 0 && power != Math.Floor(power)) return new BigDouble(double.NaN);
            double log = (Math.Log10(Math.Abs(m)) + value.Exponent) * power;
            double whole = Math.Floor(log);
            double rm = Math.Pow(10, log - whole);
            return new BigDouble(m < 0 && Math.Abs(power % 2) == 1 ? -rm : rm, (long)whole);
        }

        public int CompareTo(BigDouble other)
        {
            if (Small && other.Small) return value.CompareTo(other.value);
            int sa = value > 0 ? 1 : value < 0 ? -1 : 0, sb = other.value > 0 ? 1 : other.value < 0 ? -1 : 0;
            if (sa != sb) return sa.CompareTo(sb);
            long ea = Exponent, eb = other.Exponent;
            if (ea != eb) return sa * ea.CompareTo(eb);
            return Mantissa.CompareTo(other.Mantissa);
        }

        public static bool operator ==(BigDouble a, BigDouble b) => a.value == b.value && a.exponent == b.exponent;
        public static bool operator !=(BigDouble a, BigDouble b) => !(a == b);
        public static bool operator <(BigDouble a, BigDouble b) => a.CompareTo(b) < 0;
        public static bool operator >(BigDouble a, BigDouble b) => a.CompareTo(b) > 0;
        public static bool operator <=(BigDouble a, BigDouble b) => a.CompareTo(b) <= 0;
        public static bool operator >=(BigDouble a, BigDouble b) => a.CompareTo(b) >= 0;

        public bool Equals(BigDouble other) => this == other;
        public override bool Equals(object obj) => obj is BigDouble b && this == b;
        public override int GetHashCode() => HashCode.Combine(value, exponent);

        // Parse(ToString()) gives the same value back: plain double text inside double's range, "1.5e400" past it.
        public override string ToString() =>
            Small ? value.ToString("R", Inv) : value.ToString("R", Inv) + "e" + exponent.ToString(Inv);

        public string ToString(string format) =>
            Small ? value.ToString(format, Inv) : value.ToString(format, Inv) + "e" + exponent.ToString(Inv);

    }

    // Newtonsoft writes a BigDouble as its string ("1.5e400", "250") and reads a string or a plain number.
    public class BigDoubleJsonConverter : JsonConverter<BigDouble>
    {
        public override void WriteJson(JsonWriter writer, BigDouble value, JsonSerializer serializer) => writer.WriteValue(value.ToString());

        public override BigDouble ReadJson(JsonReader reader, Type objectType, BigDouble existingValue, bool hasExistingValue, JsonSerializer serializer) =>
            reader.TokenType switch
            {
                JsonToken.Null => default,
                JsonToken.String or JsonToken.Integer or JsonToken.Float => BigDouble.Parse(Convert.ToString(reader.Value, CultureInfo.InvariantCulture)),
                _ => throw new JsonSerializationException("BigDouble expects a string or a number, got " + reader.TokenType)
            };
    }
}
