/*
 * Shows a clickable box on the UI once a countdown, counted in secondUpdate ticks, runs out. The
 * box hides again when the countdown restarts. Clicking the box raises START_UPDATE_TIME on the
 * shared FlightBoxData and opens a FlightBoxRewardMediator. FlightBox can raise the same event
 * through OnActionOver. The mediator joins the update system in DoStart, and DoStop removes its
 * listeners and destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlightBoxMediator : BaseMediator, UpdateAble
{
    [SerializeField] private RectTransform box;
    [SerializeField] private Button BtnBox;
    [SerializeField] private   FlightBox flightBox;


    bool isUpdate = true;
    private const float INTERVAL_TIME = 60;
    /// <summary>
    /// Starts at 0, so the first counted tick drops it to -1 and shows the box at once. After that
    /// it restarts at INTERVAL_TIME, so the box comes back 60 counted ticks after each restart.
    /// </summary>
    private float timer ;
    private FlightBoxData flightBoxData;


    public override RSG.IPromise DoInit()
    {
        flightBoxData = systemData as FlightBoxData;
        app.touchSystem.Regist(BtnBox, OnBtnBoxClick);
        flightBoxData.regist(FlightBoxData.START_UPDATE_TIME, startUpdateTime);
        system.AddMediator(flightBox);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        app.updateSystem.regist(this);
        return base.DoStart();
    }
    public override RSG.IPromise DoStop()
    {
        app.updateSystem.unregist(this);
        flightBoxData.unregist(FlightBoxData.START_UPDATE_TIME, startUpdateTime);
        Destroy(gameObject);
        return base.DoStop();
    }

    public void frameUpdate(float delta)
    {

    }

    public void secondUpdate()
    {
        // While a guide is active the countdown is paused, not reset.
        if (app.appData.guideData.haveGuide())
        {
            return;
        }
        if (isUpdate)
        {
            timer--;
        }
        if(timer<=0)
        {
            // isUpdate stays false until startUpdateTime runs, so timer rests at 60 for as long as
            // the box is visible.
            isUpdate = false;
            timer = INTERVAL_TIME;
            BoxAction();
        }
            
        

    }

    private void BoxAction()
    {
        box.gameObject.SetActive(true);
    }

    private void BoxStopAction()
    {
        box.gameObject.SetActive(false);
    }

    //开始倒计时
    private void startUpdateTime(object[] obj)
    {
        isUpdate = true;
        BoxStopAction();
    }

    private void OnBtnBoxClick()
    {
        app.cpsSystem.EventRequest("100016", "1");
        // Marks and commits START_UPDATE_TIME, the key startUpdateTime is registered under, so the
        // box is hidden and the countdown restarted before the reward panel opens.
        flightBoxData.StartUpdateTime();
        flightBoxData.commit();
        GameObject flightBoxReward = GameObject.Instantiate(app.assetSystem.LoadGameObject("FlightBox/Prefabs/FlightBoxReward"));
        app.layerSystem.addToUILayer(flightBoxReward.GetComponent<RectTransform>());

        system.AddMediator(flightBoxReward.GetComponent<FlightBoxRewardMediator>());

    }
}
