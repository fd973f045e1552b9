/*
 * Fits the boss UI root to the screen by offsetting its bottom by the banner height and its top by
 * the notch height.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossUI : BaseMediator
{
    [SerializeField]
    private RectTransform adapter;

    public override IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
