using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The transition screen between stages. Show puts it up for at least `time` seconds (time counts down);
/// Hide takes it down once that time has run out.
/// </summary>
public class TransitionSystem : UpdateAble
{
    private readonly GameObject view;

    private readonly Text tipsText;

    private readonly UpdateSystem updateSystem;

    private bool hiding;

    public float time { get; set; }

    public TransitionSystem(GameObject view, Text tipsText, UpdateSystem updateSystem)
    {
        this.view = view;
        this.tipsText = tipsText;
        this.updateSystem = updateSystem;
        view.SetActive(false);
    }

    // No caller shows what the third argument meant; it changes nothing here.
    public void Show(float time, string tips = null, bool flag = true)
    {
        this.time = time;
        hiding = false;
        tipsText.text = tips ?? "";
        view.SetActive(true);
        updateSystem.regist(this);
    }

    public void Hide()
    {
        hiding = true;
        if (time <= 0)
        {
            Close();
        }
    }

    public void frameUpdate(float delta)
    {
        time = Mathf.Max(0, time - delta);
        if (hiding && time <= 0)
        {
            Close();
        }
    }

    public void secondUpdate()
    {
    }

    private void Close()
    {
        hiding = false;
        view.SetActive(false);
        updateSystem.unregist(this);
    }
}
