/*
 * Checks and applies a new nickname typed into the panel's input field. CheckName runs the checks
 * in order (empty, same as current, length, sensitive words), and only a name that passes all of
 * them is applied, after a rewarded ad plays to the end. Any failure shows a tip, and most
 * failures also clear the input.
 */
using System;
using system.cmds;
using system.data;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class ChangeNameMediator : BaseMediator
{
    public GameObject inputField;
    private string ResultStr;
    /// <summary>
    /// The length check below accepts 3 to 20 characters inclusive.
    /// </summary>
    private int MaxLimit = 20;
    private int MinLimit = 3;
    //sensitive words.
    private static string[] SentiWords;

    public override IPromise DoInit()
    {
        return base.DoInit();    
    }

    public void CheckName()
    {
        string name = inputField.GetComponent<InputField>().text;
        // Empty input just closes the panel, with no tip.
        if(name == "")
        {
            closeUI();
            return;
        }
        else if (name == app.appData.userInfo.nick)
        {
            ShowErrorTips("名字已被占用");
            return;
        }
        else if (name.Length > MaxLimit || name.Length < MinLimit)
        {
            // A 2-character or 21-character name lands here and the input is cleared.
            ShowErrorTips("请输入3到20个字符的名字");
            inputField.GetComponent<InputField>().text = "";
            return;
        }
        else if (OnValueChanged(name))
        {
            // The nick is changed and committed only if the ad finished; otherwise the panel stays
            // open with the typed name.
            app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
            {
                if (isOver)
                {
                    app.appData.userInfo.nick = name;
                    app.appData.userInfo.commit();
                    ShowErrorTips("改名成功");
                    inputField.GetComponent<InputField>().text = "";
                    closeUI();
                }
            });
            return;
        }
        // Reached only when the name contains a sensitive word.
        ShowErrorTips("取名不符合要求");
        inputField.GetComponent<InputField>().text = "";
        return;
    }

    public bool OnValueChanged(string t)
    {
        // Reloaded from config on every check; with no word list every name passes.
        SentiWords = app.configData.SensitiveWordsData;
        if (SentiWords == null)
        {
            return true;
        }
        foreach (var word in SentiWords)
        {
            // Empty entries are skipped, since every string contains the empty string and one
            // would otherwise reject all names.
            if (t.Contains(word) && !word.Equals(""))
            {
                return false;
            }
        }
        return true;
    }

    private void ShowErrorTips(string errorStr)
    {
        app.tipsSystem.Show(errorStr);
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    public void closeUI()
    {
        stage.RemoveBean(system);
    }
}
