/*
 * Base class for guide step panels. On init it shifts the panel to fit the notch and banner areas
 * and subscribes to the guideData show, close and close-all events. A panel reacts to show or
 * close only when the event's first argument equals its own step number, while close-all hides
 * every panel. Stop removes the same handlers. The optional jump button skips the guide and saves
 * that choice.
 */
using cfg.common;
using Lib.core.manager;
using Lib.core.ui;
using Lib.manager;
using Lib.ui;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class UIStepBase : BaseMediator
{
    public string StepName;
    [SerializeField] bool isAdapterNotch = true;
    [SerializeField] bool isAdapterBanner = true;
    [SerializeField] protected Button jump;
    [SerializeField] protected int step;

    /// <summary>
    /// Unity calls this in the editor when the component is added or reset. It fills StepName and
    /// step from the object name, so "Step3" gives step 3, and any other text in the name makes
    /// int.Parse throw.
    /// </summary>
    private void Reset()
    {
        StepName = this.gameObject.name;
        step = int.Parse(this.gameObject.name.Replace("Step", ""));
        if (this.transform.Find("jump") != null)
        {
            jump = this.transform.Find("jump").GetComponent<Button>();
        }
    }
    public override IPromise DoInit()
    {
        if (isAdapterNotch)
        {
            ScreenAdapter.TopAddAdapter(GetComponent<RectTransform>(), -Config.NotchHeight);
        }
        if (isAdapterBanner)
        {
            ScreenAdapter.BottomAdapter(GetComponent<RectTransform>(), -Config.BannerHeight);
        }
        // DoStop removes handlers made from the same method groups; delegates made from one method
        // on the same instance compare equal, so they match.
        app.appData.guideData.regist(GuideData.SHOW_GUIDE, showGuide);
        app.appData.guideData.regist(GuideData.CLOSE_GUIDE, close);
        app.appData.guideData.regist(GuideData.CLOSE_ALL, closeSelf);
        if (jump != null)
        {
            app.touchSystem.Regist(jump, jumpAll);
        }
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.appData.guideData.unregist(GuideData.SHOW_GUIDE, showGuide);
        app.appData.guideData.unregist(GuideData.CLOSE_GUIDE, close);
        app.appData.guideData.unregist(GuideData.CLOSE_ALL, closeSelf);
        return base.DoStop();
    }

    protected virtual void showGuide(params object[] obj)
    {
        // obj[0] must be a boxed int, or the cast throws.
        int step = (int)obj[0];
        if (IsThisStep(step))
        {
            gameObject.SetActive(true);
        }
    }

    protected virtual void close(params object[] obj)
    {
        int step = (int)obj[0];
        if (IsThisStep(step))
        {
            // close hides only the matching step; CLOSE_ALL goes straight to closeSelf, which has
            // no step check.
            closeSelf(obj);
        }
    }

    protected virtual void closeSelf(params object[] obj)
    {
        gameObject.SetActive(false);
    }

    protected virtual bool IsThisStep(int index)
    {
        return (index == step);
    }

    private void jumpAll()
    {
        // The guide moves to step 20 and every panel is closed before the commit, so listeners see
        // the final state. The save then makes the skip persist.
        app.appData.guideData.jumpToStep(20);
        app.appData.guideData.closeAll();
        app.appData.guideData.commit();
        new SaveGuideDataCmd(app).Send();
    }
}
