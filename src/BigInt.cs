/*
 * Gold amount. Value holds the exact number; ToString and GetIntNumberAndUnit show it shortened
 * with a unit every factor of 1000 (DPlayerHelper.GOLDUNITM): 999, 1.25K, 3.5M, 7B, 2T, then
 * two letters aa, ab, ... az, ba, ... For example 1234567 shows as "1.23M", and with no decimals
 * as "1M". Digits past the kept decimals are cut off, not rounded.
 */
using System.Numerics;

public class BigInt
{
    private static readonly string[] UNITS = { "", "K", "M", "B", "T" };

    public BigInteger Value;

    public BigInt()
    {
    }

    public BigInt(int value)
    {
        Value = value;
    }

    public override string ToString()
    {
        return GetIntNumberAndUnit(Value);
    }

    /// <summary>
    /// 数值加单位, decimals为单位之后保留的小数位数(末尾的0省略)
    /// </summary>
    public static string GetIntNumberAndUnit(BigInteger value, int decimals = 2)
    {
        BigInteger unitM = DPlayerHelper.GOLDUNITM;
        BigInteger scale = BigInteger.One;
        int unit = 0;
        while (value >= scale * unitM)
        {
            scale *= unitM;
            unit++;
        }
        if (unit == 0)
        {
            return value.ToString();
        }

        string number = (value / scale).ToString();
        if (decimals > 0)
        {
            BigInteger fraction = (value % scale) * BigInteger.Pow(10, decimals) / scale;
            string digits = fraction.ToString().PadLeft(decimals, '0').TrimEnd('0');
            if (digits.Length > 0)
            {
                number = number + "." + digits;
            }
        }
        return number + GetUnitName(unit);
    }

    private static string GetUnitName(int unit)
    {
        if (unit < UNITS.Length)
        {
            return UNITS[unit];
        }
        int n = unit - UNITS.Length;
        return string.Format("{0}{1}", (char)('a' + n / 26), (char)('a' + n % 26));
    }
}
