using System.Globalization;
using System.Numerics;
using System.Text;

/// <summary>
/// Big integer for points and scores, which outgrow int. Immutable: every operator returns a new
/// instance. == and != are not overloaded, so comparing with null stays a reference check.
/// </summary>
public class CustomInteger
{
    private readonly BigInteger _value;

    /// <summary>
    /// The short units after K, M, B and T are two letters: aa, ab, ... az, ba, ...
    /// </summary>
    private static readonly string[] BaseUnits = { "", "K", "M", "B", "T" };

    public CustomInteger(int value)
    {
        _value = value;
    }

    /// <summary>
    /// Reads the plain digits that ToString writes. Null or empty reads as 0.
    /// </summary>
    public CustomInteger(string value)
    {
        _value = string.IsNullOrEmpty(value) ? BigInteger.Zero : BigInteger.Parse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
    }

    private CustomInteger(BigInteger value)
    {
        _value = value;
    }

    #region Conversions

    public static implicit operator CustomInteger(int value)
    {
        return new CustomInteger(value);
    }

    /// <summary>
    /// Values outside int range are clamped to int.MinValue or int.MaxValue.
    /// </summary>
    public static explicit operator int(CustomInteger value)
    {
        if (value._value > int.MaxValue)
            return int.MaxValue;
        if (value._value < int.MinValue)
            return int.MinValue;
        return (int)value._value;
    }

    #endregion

    #region Operators

    public static CustomInteger operator +(CustomInteger a, CustomInteger b)
    {
        return new CustomInteger(a._value + b._value);
    }

    public static CustomInteger operator -(CustomInteger a, CustomInteger b)
    {
        return new CustomInteger(a._value - b._value);
    }

    public static CustomInteger operator -(CustomInteger a)
    {
        return new CustomInteger(-a._value);
    }

    public static CustomInteger operator *(CustomInteger a, CustomInteger b)
    {
        return new CustomInteger(a._value * b._value);
    }

    /// <summary>
    /// The float is taken at its shortest decimal form (1.3f counts as 1.3, not 1.2999999), and the
    /// product is truncated toward zero: 100 * 1.5 = 150, 99 * 1.5 = 148.
    /// </summary>
    public static CustomInteger operator *(CustomInteger a, float b)
    {
        decimal rate = (decimal)b;
        BigInteger scale = BigInteger.Pow(10, rate.Scale);
        BigInteger numerator = new BigInteger(rate * (decimal)scale);
        return new CustomInteger(a._value * numerator / scale);
    }

    public static bool operator <(CustomInteger a, CustomInteger b)
    {
        return a._value < b._value;
    }

    public static bool operator >(CustomInteger a, CustomInteger b)
    {
        return a._value > b._value;
    }

    public static bool operator <=(CustomInteger a, CustomInteger b)
    {
        return a._value <= b._value;
    }

    public static bool operator >=(CustomInteger a, CustomInteger b)
    {
        return a._value >= b._value;
    }

    #endregion

    #region Text

    /// <summary>
    /// Plain digits (with a leading '-' when negative), readable by the string constructor.
    /// </summary>
    public override string ToString()
    {
        return _value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Short form: under 1000 the plain number, then K, M, B, T, aa, ab, ... Decimals are cut, not
    /// rounded: 1234 gives "1.2K" with one decimal.
    /// </summary>
    /// <param name="isUpperCase">true writes the letter units in capitals (AA instead of aa).</param>
    /// <param name="isKeepZero">true keeps trailing zero decimals ("1.0K" instead of "1K").</param>
    /// <param name="decimals">How many decimal digits to show.</param>
    public string ToUnit(bool isUpperCase, bool isKeepZero, int decimals)
    {
        string digits = BigInteger.Abs(_value).ToString(CultureInfo.InvariantCulture);
        string sign = _value.Sign < 0 ? "-" : "";
        int unitIndex = (digits.Length - 1) / 3;

        if (unitIndex == 0)
        {
            return sign + digits;
        }

        int integerLength = digits.Length - unitIndex * 3;
        string integerPart = digits.Substring(0, integerLength);
        string decimalPart = digits.Substring(integerLength, System.Math.Min(System.Math.Max(decimals, 0), unitIndex * 3));

        if (!isKeepZero)
        {
            decimalPart = decimalPart.TrimEnd('0');
        }

        string unit = GetUnit(unitIndex);
        if (isUpperCase)
        {
            unit = unit.ToUpperInvariant();
        }

        return sign + integerPart + (decimalPart.Length > 0 ? "." + decimalPart : "") + unit;
    }

    /// <summary>
    /// 1 to 4 give K, M, B, T; from 5 on, two letters or more counting from "aa".
    /// </summary>
    private static string GetUnit(int unitIndex)
    {
        if (unitIndex < BaseUnits.Length)
        {
            return BaseUnits[unitIndex];
        }

        int letterIndex = unitIndex - BaseUnits.Length;
        int length = 2;
        int count = 26 * 26;
        while (letterIndex >= count)
        {
            letterIndex -= count;
            length++;
            count *= 26;
        }

        var unit = new StringBuilder();
        for (int i = 0; i < length; i++)
        {
            unit.Insert(0, (char)('a' + letterIndex % 26));
            letterIndex /= 26;
        }
        return unit.ToString();
    }

    #endregion
}
