using UnityEngine.UI;

/// <summary>
/// Shows a short tip: on the tips view for a few seconds, or in the log when the app has no tips view.
/// </summary>
public class TipsSystem : UpdateAble
{
    private const float SHOW_TIME = 2f;

    private readonly Text tips;

    private readonly UpdateSystem updateSystem;

    private float time;

    public TipsSystem(Text tips, UpdateSystem updateSystem)
    {
        this.tips = tips;
        this.updateSystem = updateSystem;
        if (tips != null)
        {
            tips.gameObject.SetActive(false);
        }
    }

    public void Show(string msg)
    {
        if (tips == null)
        {
            AppLog.Log("tips: " + msg);
            return;
        }
        tips.text = msg;
        tips.gameObject.SetActive(true);
        time = SHOW_TIME;
        updateSystem.regist(this);
    }

    public void frameUpdate(float delta)
    {
        time -= delta;
        if (time <= 0)
        {
            tips.gameObject.SetActive(false);
            updateSystem.unregist(this);
        }
    }

    public void secondUpdate()
    {
    }
}
