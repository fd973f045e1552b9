/*
 * Holds the current language and the localized string table. Changing LanguageType queues
 * LANGUAGE_CHANGE with no arguments, so listeners only hear of it after commit. GetString looks up
 * a config by id and returns its text for the current language.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageData:IData
{
    public static string LANGUAGE_CHANGE = "LanguageChange";
    /// <summary>
    /// The field starts from Config.LanguageType, so assigning that same value later queues
    /// nothing.
    /// </summary>
    private LanguageType languageType = Config.LanguageType;

    public Dictionary<string, LanguageConfig> languageConfigs;

    public LanguageData(Dictionary<string, LanguageConfig> languageConfigs)
    {
        this.languageConfigs = languageConfigs;
    }

    public LanguageType LanguageType
    {
        get
        {
            return languageType;
        }

        set
        {
            if(value != languageType)
            {
                languageType = value;

                changeProperty(LANGUAGE_CHANGE);
            }
        }
    }

    /// <summary>
    /// Throws for an unknown id, and for any language type other than Chinese or English, instead
    /// of returning a fallback.
    /// </summary>
    public string GetString(string Id)
    {
        if (languageConfigs.ContainsKey(Id))
        {
            switch (languageType)
            {
                case LanguageType.Chinese:
                    return languageConfigs[Id].Chinese;
                case LanguageType.English:
                    return languageConfigs[Id].English;
                default:
                    throw new System.Exception(string.Format("languageType {0} is not exist", languageType.ToString()));
            }
        }
        else
        {
            throw new System.Exception(string.Format("language id {0} is not exist", Id));
        }
    }
}
