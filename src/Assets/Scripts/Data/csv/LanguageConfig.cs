/*
 * Text entry keyed by a string ID with Chinese and English values, each defaulting to empty.
 */
using System;

[Serializable]
public class LanguageConfig
{
    public string ID { get; set; } = "";

    public string Chinese { get; set; } = "";

    public string English { get; set; } = "";
}
