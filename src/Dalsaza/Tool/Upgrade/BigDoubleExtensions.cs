using System;
using System.Globalization;
using BreakInfinity;

/// <summary>
/// BigDouble display helpers: a clamped int, and the short form with the suffixes of
/// GameManager.format (1234 gives "1.23K"); past the last suffix it prints "1.23e45".
/// </summary>
public static class BigDoubleExtensions
{
    public static int ToInt(this BigDouble _value)
    {
        // Rounded first, so floating-point residue (29.999999999999996) does not cut a unit off.
        double value = Math.Round(_value.ToDouble(), 6);
        return value >= int.MaxValue ? int.MaxValue : value <= int.MinValue ? int.MinValue : (int)value;
    }

    /// <summary>
    /// Keeps up to two decimals: 12.5 gives "12.5".
    /// </summary>
    public static string FormatCash(this BigDouble _value) => Format(_value, false);

    /// <summary>
    /// Whole numbers below 1000 (12.5 gives "12"), FormatCash above.
    /// </summary>
    public static string FormatCashInt(this BigDouble _value) => Format(_value, true);

    static string Format(BigDouble _value, bool _int)
    {
        long exponent = _value.Exponent;
        if (exponent < 3)
        {
            double small = _value.ToDouble();
            return (_int ? _value.ToInt() : small).ToString("0.##", CultureInfo.InvariantCulture);
        }
        int index = (int)(exponent / 3);
        double shown = Math.Round(_value.Mantissa * Math.Pow(10, exponent % 3), 2);
        // 999.999K rounds up to 1000K, which reads as 1M.
        if (Math.Abs(shown) >= 1000)
        {
            shown /= 1000;
            index++;
        }
        if (index >= GameManager.format.Length)
            return _value.Mantissa.ToString("0.##", CultureInfo.InvariantCulture) + "e" + exponent;
        return shown.ToString("0.##", CultureInfo.InvariantCulture) + GameManager.format[index];
    }
}
