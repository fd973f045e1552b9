/*
 * Shows one free reward cell. SetData binds a ShopFreeInfo, picks icon and amount by id (ids 1 and
 * 2 read an amount from game config, ids 3 and 4 scale a gold amount from the merge level) and
 * listens to TIME_CHANGE. OnTimeChange locks the button once a claim was already made today. Even
 * ids need a rewarded ad before BuyFreeItemCmd runs, odd ids claim directly, and after a claim a
 * diamond effect plays for ids 1 and 2 and a coin effect for the others, at this cell's position.
 */
using System;
using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class FreeItemMediator : BaseMediator
{
    public Image Icon;
    public Text Price;
    public Button BtnBuy;
    public Text ItemCount;
    public Image RedPoint;
    public GameObject Ad;
    [SerializeField]
    private GameObject tips;
    private ShopFreeInfo shopFreeInfo;

    public override IPromise DoInit()
    {
        this.app.touchSystem.Regist(this.BtnBuy, new Action(this.OnBuyClick));
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        this.shopFreeInfo?.unregist(ShopFreeInfo.TIME_CHANGE, this.OnTimeChange);
        return base.DoStop();
    }

    public void SetData(ShopFreeInfo value)
    {
        // The old entry is unregistered first so only the bound entry's time changes update this
        // cell.
        this.shopFreeInfo?.unregist(ShopFreeInfo.TIME_CHANGE, this.OnTimeChange);
        this.shopFreeInfo = value;
        this.shopFreeInfo?.regist(ShopFreeInfo.TIME_CHANGE, this.OnTimeChange);
        // Even ids are ad-backed and get the ad badge with the claim label; odd ids get the free
        // label.
        Ad.SetActive(shopFreeInfo.id %2==0);
        if (this.shopFreeInfo.id % 2 == 0)
        {
            this.Price.text = "领取";
        }
        else
        {
            this.Price.text = "免费";
        }
        // An id outside 1–4 leaves the icon and amount text as they were.
        switch (this.shopFreeInfo.id)
        {
            case 1:
                this.Icon.sprite = this.app.assetSystem.LoadShopAsset("diamond_shao");
                ItemCount.text = this.app.configData.gameConfig[45].Value.ToString();
                break;
            case 2:
                this.Icon.sprite = this.app.assetSystem.LoadShopAsset("diamond_duo");
                ItemCount.text = this.app.configData.gameConfig[46].Value.ToString();
                break;
            case 3:
                this.Icon.sprite = this.app.assetSystem.LoadShopAsset("jinbi_shao");
                // The id 3 amount is half of GetGold with BigInteger integer division, so 2001
                // gives 10005 / 10 = 1000; id 4 gives ten times GetGold.
                var gold=GetGold() * 5 / 10;
                ItemCount.text =BigNumUtils.ToString( gold,2);
                break;
            case 4:
                this.Icon.sprite = this.app.assetSystem.LoadShopAsset("jinbi_duo");
                gold = GetGold() * 10;
                ItemCount.text = BigNumUtils.ToString(gold,2);
                break;
        }

       // Runs last so a claim already made today overrides the labels and badge set above.
       OnTimeChange();
    }

    public void showTip()
    {
        tips.SetActive(true);
    }

    private void OnTimeChange(object[] args=null)
    {
        // lastRewardTime is read as DateTime ticks; a zero value maps to 1 January of year 1, so
        // an entry never claimed is not on today's date and the button stays enabled.
        BtnBuy.enabled = !Utils.SameDay(new DateTime(shopFreeInfo.lastRewardTime), DateTime.Now);
        this.RedPoint.gameObject.SetActive(this.BtnBuy.enabled);
        if (!this.BtnBuy.enabled)
        {
            Price.text = "已售罄";
            Ad.SetActive(false);
        }
        else
        {
            Price.text = shopFreeInfo.id % 2 == 0 ? "领取" : "免费";
            Ad.SetActive(shopFreeInfo.id % 2 == 0);
        }
    }

    private void OnBuyClick()
    {
        // The day is checked again at click time, so a click does nothing when a claim was already
        // made today.
        if (!Utils.SameDay(new DateTime(shopFreeInfo.lastRewardTime), DateTime.Now))
        {
            if (shopFreeInfo.id % 2 == 0)
            {
                this.app.adSystem.PlayRewardedVideoAd(4, (isOver, adType) => {
                    if (isOver)
                    {
                        new BuyFreeItemCmd(base.app).Send(shopFreeInfo).Then(delegate (object result)
                        {
                            // The event id is 12210 plus the entry id, so entry 2 reports "12212".
                            this.app.cpsSystem.ExtraRequest((12210 + this.shopFreeInfo.id).ToString(), "1");
                            if (shopFreeInfo.id == 2)
                            {
                                this.app.appData.userInfo.ShowDiamondEffect(transform.position);
                                this.app.appData.userInfo.commit();
                            }
                            else
                            {
                                this.app.appData.userInfo.ShowCoinEffect(transform.position);
                                this.app.appData.userInfo.commit();
                            }
                        });
                    }
                });
            }
            else
            {
                new BuyFreeItemCmd(base.app).Send(shopFreeInfo).Then(delegate (object result)
                {
                    this.app.cpsSystem.EventRequest((12210 + this.shopFreeInfo.id).ToString(), "1");
                    if (shopFreeInfo.id == 1)
                    {
                        this.app.appData.userInfo.ShowDiamondEffect(transform.position);
                        this.app.appData.userInfo.commit();
                    }
                    else
                    {
                        this.app.appData.userInfo.ShowCoinEffect(transform.position);
                        this.app.appData.userInfo.commit();
                    }
                });
            }
        }
    }

    /// <summary>
    /// levelId is MergeLevel minus 2, raised to at least 1, and selects item config 10000 +
    /// levelId. The result is (price × (100 − MergeLevel) × 2 + 1000) / 100: with MergeLevel 10 the
    /// item is 10008, and a price of 500 gives (500 × 90 × 2 + 1000) / 100 = 910. At MergeLevel 100
    /// the multiplier is zero and the result is 10.
    /// </summary>
    private BigInteger GetGold()
    {
        int levelId = app.appData.mergeData.MergeLevel - 2;
        levelId = levelId >= 1 ? levelId : 1;
        ItemConfig itemConfig = app.configData.itemConfig[10000 + levelId];
        return ((((app.appData.mergeData.GetCurrentPrice(itemConfig.ID, itemConfig.Gold) *
                  (100 - app.appData.mergeData.MergeLevel)) * 2) + 1000) / 100);
         
    }
}
