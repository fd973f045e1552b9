/*
 * Keeps a queue of kill-feed texts. Each ShowMessage call appends a text to showText and raises
 * SHOW_MESSAGE, and whoever reads showText removes the entries.
 */
using System.Collections.Generic;

/// <summary>
/// 战斗播报(击杀信息), 表现层逐条显示并移除
/// </summary>
public class MessageComponent : IData, IComp
{
    public const string SHOW_MESSAGE = "show-message";

    public List<string> showText = new List<string>();

    public void ShowMessage(string text)
    {
        showText.Add(text);
        changeProperty(SHOW_MESSAGE);
    }
}
