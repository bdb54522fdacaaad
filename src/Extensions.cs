using System;
using System.Globalization;

/// <summary>
/// Helpers: short text for big numbers, the save format's string scrambling, and reversing an
/// array without touching it.
/// </summary>
public static class Extensions
{
    private static readonly string[] Suffixes = { "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

    // XOR with a char of 0x100 maps ASCII to printable Latin Extended-A letters, so the scrambled
    // text never holds a NUL or control char, and surrogate pairs stay pairs.
    private const char Key = '\u0100';

    /// <summary>
    /// 1234567 gives "1.23 M". Below 1000 the value is rounded to a whole number unless
    /// withDecimals is set; past the Dc suffix it is shown in scientific notation.
    /// </summary>
    public static string ToGoodString(this double value, bool withDecimals = false)
    {
        if (value < 1000) return value.ToString(withDecimals ? "0.##" : "0", CultureInfo.InvariantCulture);

        double shortValue = value;
        int suffix = -1;
        while (Math.Round(shortValue, 2) >= 1000 && suffix < Suffixes.Length - 1)
        {
            shortValue /= 1000;
            suffix++;
        }

        if (Math.Round(shortValue, 2) >= 1000) return value.ToString("0.##e+0", CultureInfo.InvariantCulture);
        return shortValue.ToString("0.##", CultureInfo.InvariantCulture) + " " + Suffixes[suffix];
    }

    /// <summary>
    /// Symmetric: the same call encodes and decodes.
    /// </summary>
    public static string EncryptDecrypt(string text)
    {
        char[] chars = text.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            chars[i] = (char)(chars[i] ^ Key);
        }
        return new string(chars);
    }

    public static T[] CustReverse<T>(this T[] array)
    {
        T[] reversed = (T[])array.Clone();
        Array.Reverse(reversed);
        return reversed;
    }
}
