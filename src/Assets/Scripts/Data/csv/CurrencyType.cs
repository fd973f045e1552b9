/// <summary>
/// Currency kinds, numbered 0 to 3 in declaration order starting with Coin.
/// </summary>
public enum CurrencyType
{
    Coin,
    Diamond,
    Vedio,
    Free
}
