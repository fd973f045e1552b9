/*
 * Builds the rank reward panel: DoInit fits the adapter rect to the banner and notch heights,
 * wires the close button and registers the currency mediator. It then clones one DanItem per entry
 * of danRewardData.list under ItemContent. Closing removes the whole system from the stage.
 */
using System.Security.Cryptography;
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class DanRewardMediator : BaseMediator
{
    public RectTransform adapter;
    public Button BtnClose;
    public GameObject ItemContent;

    public GameObject DanItem;

    public CurrencyViewMediator currenctMediator;



    public override IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        app.touchSystem.Regist(BtnClose,OnCloseClick);
        system.AddMediator(currenctMediator);
        // Rows are created in list order, so on-screen order follows the data list.
        for (int count = app.appData.danRewardData.list.Count, index = 0; index < count; index++)
        {
            var danItem = Instantiate(DanItem, ItemContent.transform).GetComponent<DanItemMediator>();
            // Each row is registered with the system before setData, so its app and lifecycle
            // hooks are in place when it draws.
            system.AddMediator(danItem);
            danItem.setData(app.appData.danRewardData.list[index]);
        }
        return base.DoInit();

    }

    public void OnCloseClick()
    {
        stage.RemoveBean(system);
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
}
