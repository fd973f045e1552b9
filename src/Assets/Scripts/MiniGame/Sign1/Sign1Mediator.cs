/*
 * Builds the sign-in panel. DoInit fits the layout to the banner and notch heights, creates one
 * Sign1ItemMediator per entry of sign1Data.list under content, registers the close button and adds
 * the currency view. Closing reports an event and removes the owning system from the stage.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class Sign1Mediator : BaseMediator
{
    [SerializeField]
    RectTransform adapter;
    [SerializeField]
    Button btnClose;
    [SerializeField]
    GameObject preItem;
    [SerializeField]
    GameObject content;
    [SerializeField]
    GameObject scrollView;

    [SerializeField]
    CurrencyViewMediator currenctMediator;

    public override IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        //签到功能打开埋点
        app.cpsSystem.EventRequest("11001", "1");
        int len = app.appData.sign1Data.list.Count;
        for (int i = 0; i < len; i++)
        {
            // Each cell is registered with this system first and then given its day's Sign1Info,
            // in list order.
            Sign1ItemMediator item = GameObject.Instantiate(preItem, content.transform).GetComponent<Sign1ItemMediator>();
            system.AddMediator(item);
            item.setData(app.appData.sign1Data.list[i]);
        }
        
        app.touchSystem.Regist(btnClose,onCloseClick);
        system.AddMediator(currenctMediator);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        GameObject.Destroy(gameObject);
        return base.DoStop();
    }

    void onCloseClick()
    {
        app.cpsSystem.EventRequest("11002", "1");
        stage.RemoveBean(system);
    }
}
