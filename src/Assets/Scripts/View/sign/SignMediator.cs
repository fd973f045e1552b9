/*
 * Runs the sign-in window: sets up one SignItemMediator per day cell, shows either the sign
 * buttons or the received mark, and signs through DoSignCmd. DoInit registers the buttons, builds
 * the cells and listens for DAY_CHANGE. DoStart sets the initial button state, and every day
 * change refreshes it. DoStop removes the listener and destroys the window.
 */
using DG.Tweening;
using RSG;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SignMediator : BaseMediator
{
    [SerializeField] private GameObject BtnParent;
    [SerializeField] private Button btnSign;
    [SerializeField] private Button btnClose;
    [SerializeField] private GameObject recevied;
    [SerializeField] private GameObject signContent;
    [SerializeField] private Text doubleTxt;

    private bool isNormalPost;
    private bool isAdPost;
    private SignInfo data;
    private int curDay;

    public override IPromise DoInit()
    {
        app.cpsSystem.EventRequest("11001", "1");
        app.touchSystem.Regist(btnSign, onSignClick);
        app.touchSystem.Regist(btnClose, onCloseClick);

        InitSignContent();
        
        app.appData.signInfo.regist(SignInfo.DAY_CHANGE, OnDayChange);

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        OnDayChange();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.appData.signInfo.unregist(SignInfo.DAY_CHANGE, OnDayChange);
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnDayChange(params object[] args)
    {
        InitBtnStatus();
    }

    private void onSignClick()
    {
        new DoSignCmd(app).Send().Then(v =>
            {
                // DoSignCmd resolves synchronously, so the reward system is added right after the
                // click; v is its RewardData.
                stage.AddSystem(new RewardSystem(v as RewardData));
                // Reaching day 7 removes the sign-in system once the reward system has been added.
                if(app.appData.signInfo.day == 7)
                {
                    stage.RemoveBean(system);
                }
            });
    }

    private void InitBtnStatus()
    {
        // If the player signed today, the received mark replaces the buttons; any other sign time
        // shows the buttons again.
        if (new System.DateTime(app.appData.signInfo.lastSignTime)
            .SameDay(System.DateTime.Now))
        {
            recevied.SetActive(true);
            BtnParent.SetActive(false);
        }
        else
        {
            recevied.SetActive(false);
            BtnParent.SetActive(true);
        }
    }

    private void InitSignContent()
    {
        // The loop stops one short of childCount, so the last child of signContent gets no day
        // mediator; child i is bound to day i + 1.
        for (int i = 0; i < signContent.transform.childCount - 1; i++)
        {
            SignItemMediator item = signContent.transform.GetChild(i).gameObject.GetComponent<SignItemMediator>();
            system.AddMediator(item);
            item.InitData(i);
        }
    }

    #region 按钮回调
    private void onCloseClick()
    {
        app.cpsSystem.EventRequest("11002", "1");
        stage.RemoveBean(system);
    }
    #endregion
}
