using System.Numerics;

// Short text for big amounts: 999 stays "999", 1234 is "1.23K", 5600000 is "5.6M".
public static class BigNumUtils
{
    static readonly string[] Units = { "", "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

    // digits: the most decimals shown after the unit's number (cut, not rounded; trailing zeros dropped).
    public static string ToString(BigInteger value, int digits = 2)
    {
        if (value.Sign < 0)
        {
            return "-" + ToString(-value, digits);
        }
        int unit = 0;
        BigInteger scale = BigInteger.One;
        while (unit < Units.Length - 1 && value >= scale * 1000)
        {
            scale *= 1000;
            unit++;
        }
        if (unit == 0)
        {
            return value.ToString();
        }
        string text = (value / scale).ToString();
        BigInteger fraction = value % scale * BigInteger.Pow(10, digits) / scale;
        string decimals = fraction.ToString().PadLeft(digits, '0').TrimEnd('0');
        if (decimals.Length > 0)
        {
            text += "." + decimals;
        }
        return text + Units[unit];
    }

    // value: an integer in text, as userInfo.coin is kept.
    public static string ToString(string value, int digits = 2)
    {
        return ToString(BigInteger.Parse(value), digits);
    }
}
