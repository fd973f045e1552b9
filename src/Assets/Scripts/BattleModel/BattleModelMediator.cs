/*
 * Shows the battle-mode panel and fills one shared content list with either career entries or
 * hero-count entries from the BattleModelData the owning system supplies. Two toggles pick the
 * list: each handler acts only when its toggle turns on, clears the current rows and builds one
 * item per entry. Every built item is registered as a mediator on the same system, so it shares
 * this panel's lifecycle. Closing removes the whole system from the stage, and DoStop destroys the
 * view.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BattleModelMediator : BaseMediator
{
    [SerializeField]
    private RectTransform adapter;
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private GameObject prefab;
    [SerializeField]
    private GameObject content;
    [SerializeField]
    private Toggle HeroModel;
    [SerializeField]
    private Toggle HeroCount;

    /// <summary>
    /// Set in DoInit from systemData; both toggle handlers read their lists from it, so DoInit must
    /// run before any toggle event.
    /// </summary>
    private BattleModelData battleModelData;
    public override IPromise DoInit()
    {
        battleModelData = systemData as BattleModelData;
        // Shifts the panel's bottom edge by the banner height and its top edge by the notch
        // height, so content stays clear of both.
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        app.touchSystem.Regist(btnClose, onCloseClick);
        //战斗模式Toggle绑定
        app.touchSystem.Regist(HeroModel, OnHeroModelValueChange);
        //英雄数量Toggle绑定
        app.touchSystem.Regist(HeroCount, OnHeroCountValueChange);
        // Makes the hero-count list the starting view; Unity only raises the value-change callback
        // if the toggle was off before this assignment.
        HeroCount.isOn = true;
        return base.DoInit();
    }

    //战斗模式
    private void OnHeroModelValueChange(bool isTrue)
    {
        // Turning this toggle off (for example when the other toggle in a group turns on) is
        // ignored; only the toggle being turned on rebuilds the list.
        if (isTrue)
        {
            // Removes the previous rows from content before the new list is built, so the two
            // lists never show together.
            content.transform.DetachChildren();
            if (battleModelData.CareerList.Count != 0)
            {
                for (int i = 0; i < battleModelData.CareerList.Count; i++)
                {
                    // Each row is a prefab copy under content; its index i is passed to setData
                    // with the matching entry.
                    var item = Instantiate(prefab, content.transform).GetComponent<BattleModelItemMediator>();
                    system.AddMediator(item);
                    item.setData(battleModelData.CareerList[i], i);
                    // Resets scale after parenting so rows keep their authored size inside the
                    // scaled UI.
                    item.transform.localScale = Vector3.one;
                }
            }
        }
    }

    //英雄数量
    private void OnHeroCountValueChange(bool isTrue)
    {
        if (isTrue)
        {
            content.transform.DetachChildren();
            var roundNum = app.appData.levelRewardData.list.Count;
            if (battleModelData.HeroCountList.Count != 0)
            {
                for (int i = 0; i < battleModelData.HeroCountList.Count; i++)
                {
                    var item = Instantiate(prefab, content.transform).GetComponent<BattleModelItemMediator>();
                    system.AddMediator(item);
                    item.setData(battleModelData.HeroCountList[i], i);
                    item.transform.localScale = Vector3.one;
                }
            }
        }
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Destroys both the panel and the referenced row prefab when the system stops.
        Destroy(gameObject);
        Destroy(prefab);
        return base.DoStop();
    }

    void onCloseClick()
    {
        // Removes the owning system from the stage, which in turn stops this mediator.
        stage.RemoveBean(system);
    }
}
