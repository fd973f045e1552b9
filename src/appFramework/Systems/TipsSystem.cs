/*
 * Shows a message on the tips Text for two seconds. Show sets the text, restarts the countdown and
 * registers with the update system; each frameUpdate then counts the time down until the tip hides
 * itself and unregisters.
 */
using UnityEngine.UI;

/// <summary>
/// Shows a short tip on the tips view for a few seconds.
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
        tips.gameObject.SetActive(false);
    }

    public void Show(string msg)
    {
        tips.text = msg;
        tips.gameObject.SetActive(true);
        // A second Show while the tip is visible restarts the full two seconds, and regist ignores
        // the duplicate registration.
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
