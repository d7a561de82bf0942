using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Writes balances, prices and damage as short text: below 1000 the whole number, above it at most
/// two decimals (cut, never rounded up) and a unit: K, M, B, T, then aa, ab, ... az, ba, ...
/// </summary>
public class BigNumber : MonoBehaviour
{
    private static readonly string[] _units = { "", "K", "M", "B", "T" };

    public string ChangeBigNumber(double value)
    {
        string sign = value < 0 ? "-" : "";
        value = Math.Abs(value);

        int unit = 0;
        while (value >= 1000)
        {
            value /= 1000;
            unit++;
        }

        if (unit == 0) return sign + Math.Floor(value).ToString(CultureInfo.InvariantCulture);

        // The small epsilon keeps 1230 / 1000 from showing as 1.22.
        double shown = Math.Floor(value * 100 + 1e-6) / 100;
        return sign + shown.ToString("0.##", CultureInfo.InvariantCulture) + UnitName(unit);
    }

    private static string UnitName(int unit)
    {
        if (unit < _units.Length) return _units[unit];
        int n = unit - _units.Length;
        return string.Concat((char)('a' + n / 26), (char)('a' + n % 26));
    }
}
