/*
 * Builds and runs the treasure shop screen. DoInit creates four item cells, two box cells and four
 * free cells, hands each its data from appData, and registers for ShopItemsData TIME_CHANGE. Each
 * second, secondUpdate shows the countdown to limitTime and, once it passes, sets a new limitTime
 * and runs RefreshShopItemsCmd; a paid refresh does the same after a rewarded ad. Either refresh
 * rebinds the item cells through OnRefreshShop. DoStart advances the guide to step 20 and DoStop
 * closes it, and DoStop also destroys the screen's GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class TreasureShopMediator : BaseMediator, UpdateAble
{
    public GameObject ShopPrefab;
    public GameObject ChasePrefab;
    public GameObject FreePrefab;
    public GameObject ItemPanel;
    public GameObject TreasureChestPanel;
    public GameObject FreePanel;
    public Text LimitTime;
    public Button BtnRefresh;
    public Button BtnClose;
    public CurrencyViewMediator currenctMediator;
    public RectTransform adapter;

    /// <summary>
    /// Kept so OnRefreshShop can rebind the item cells in the same Pos order they were created in.
    /// </summary>
    private List<ShopItemMediator> ShopList=new List<ShopItemMediator>();

    public override IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter,-Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter,-Config.NotchHeight);
        ShopItemInfo shopItemInfo = new ShopItemInfo();
        // Cell i gets the item whose config Pos equals i (0–3); List.Find gives null when no item
        // has that Pos, and that null is passed on to SetData.
        for (int i = 0; i < 4; i++)
        {
            GameObject obj = Instantiate(ShopPrefab, ItemPanel.transform);
            obj.SetActive(true);
            ShopItemMediator itemMediator = obj.GetComponent<ShopItemMediator>();
            system.AddMediator(itemMediator);
            ShopList.Add(itemMediator);
            shopItemInfo = app.appData.shopItemsData.shopItemDatas
                .Find(shopItem => shopItem.config.Pos == i);
            itemMediator.SetData(shopItemInfo);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject obj = Instantiate(ChasePrefab, TreasureChestPanel.transform);
            obj.SetActive(true);
            ChestItemMediator itemMediator = obj.GetComponent<ChestItemMediator>();
            system.AddMediator(itemMediator);
            // Needs at least two boxes; list[0] is the slot RefreshShopBoxesCmd rerolls.
            itemMediator.SetData(app.appData.shopBoxesData.list[i]);
        }
        for (int i = 0; i < 4; i++)
        {
            GameObject obj = Instantiate(FreePrefab, FreePanel.transform);
            obj.SetActive(true);
            FreeItemMediator itemMediator = obj.GetComponent<FreeItemMediator>();
            system.AddMediator(itemMediator);
            // Needs at least four free entries; the second and fourth cells also show their tip.
            itemMediator.SetData(app.appData.shopFreeData.list[i]);
            if (i % 2 == 1)
                itemMediator.showTip();
        }
        this.app.touchSystem.Regist(this.BtnClose, new Action(this.OnCloseClick));
        this.app.touchSystem.Regist(this.BtnRefresh, new Action(this.OnRefreshClick));
        this.app.appData.shopItemsData.regist(ShopItemsData.TIME_CHANGE, this.OnTimeChange);
        system.AddMediator(currenctMediator);
        this.app.cpsSystem.EventRequest("12001","1");
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // The guide index is only ever raised to 20 here, never lowered.
        if (this.app.appData.guideData.guideIndex < 20)
        {
            this.app.appData.guideData.guideIndex = 20;
            new SaveGuideDataCmd(app).Send();
            this.app.appData.guideData.commit();
        }
        app.updateSystem.regist(this);
        // Called once right away so the countdown shows at once instead of after the first tick.
        secondUpdate();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        this.app.appData.shopItemsData.unregist(ShopItemsData.TIME_CHANGE, this.OnTimeChange);
        app.updateSystem.unregist(this);
        if (this.app.appData.guideData.isInStep(20))
        {
            this.app.appData.guideData.closeIndex = 20;
            new SaveGuideDataCmd(app).Send();
            this.app.appData.guideData.commit();
        }
        // The GameObject is destroyed on stop, so opening the shop again builds every cell anew.
        Destroy(base.gameObject);
        return base.DoStop();
    }

    private void OnRefreshClick()
    {
        this.app.cpsSystem.ExtraRequest("12003","1");
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if (isOver)
            {
                this.app.cpsSystem.ExtraRequest("12004","1");
                new RefreshShopItemsCmd(this.app).Send().Then(delegate (object v)
                {
                    OnRefreshShop();
                });
            }
        });
    }

    private void OnRefreshShop()
    {
        ShopItemInfo shopItemInfo = new ShopItemInfo();
        for (int i = 0; i < ShopList.Count; i++)
        {
            ShopItemMediator itemMediator = ShopList[i];
            shopItemInfo = app.appData.shopItemsData.shopItemDatas
                .Find(shopItem => (shopItem.config.Pos == i));
            itemMediator.SetData(shopItemInfo);
        }
    }
    
    private void OnTimeChange(object[] args)
    {
        this.secondUpdate();
    }

    public void frameUpdate(float delta)
    {
    }

    public void secondUpdate()
    {
        // limitTime and localTime are in milliseconds, so the difference times TicksPerMillisecond
        // gives the remaining span; 90,000 ms remaining shows as 90 seconds.
        TimeSpan ts = new TimeSpan((app.appData.shopItemsData.limitTime - app.updateSystem.localTime) * TimeSpan.TicksPerMillisecond);
        string timeString = Utils.clockFormat((int) ts.TotalSeconds ,true);
        // A negative span means the deadline passed: a new limitTime of now plus game config entry
        // 7 seconds (× 1000 for milliseconds) is set and shown before the refresh runs and the
        // item cells are rebound.
        if (ts.TotalSeconds < 0)
        {
            app.appData.shopItemsData.limitTime =
                app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000; 
            ts = new TimeSpan((app.appData.shopItemsData.limitTime - app.updateSystem.localTime) * TimeSpan.TicksPerMillisecond);
            timeString = Utils.clockFormat((int) ts.TotalSeconds ,true);
            this.LimitTime.text = timeString;
            new RefreshShopItemsCmd(this.app).Send().Then(delegate (object v)
            {
                OnRefreshShop();
            });
        }
        else
        {
            this.LimitTime.text = timeString;
        }
    }
    private void OnCloseClick()
    {
        this.app.cpsSystem.EventRequest("12002","1");
        // Removes this screen's whole system from the stage, which stops this mediator.
        this.stage.RemoveBean(system);
    }
}
