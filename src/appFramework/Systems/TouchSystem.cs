using System;
using UnityEngine.UI;

/// <summary>
/// Binds the game's handlers to UI input: a Button's click, a Toggle's value change.
/// </summary>
public class TouchSystem
{
    public void Regist(Button button, Action callBack)
    {
        button.onClick.AddListener(() => callBack());
    }

    public void Regist(Toggle toggle, Action<bool> callBack)
    {
        toggle.onValueChanged.AddListener(isOn => callBack(isOn));
    }
}
