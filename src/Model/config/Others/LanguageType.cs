/// <summary>
/// Two languages: Chinese is 0 and English is 1 by declaration order.
/// </summary>
public enum LanguageType
{
    Chinese,
    English
}
