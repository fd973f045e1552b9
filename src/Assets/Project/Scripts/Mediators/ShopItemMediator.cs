/*
 * Renders one slot of the item shop and handles its purchase. SetData rebinds to a ShopItemInfo
 * and its ITEM_CHANGE event, so a reroll or a change in receiveStatus redraws the cell through
 * OnItemChange. Price and badges come from the config currency, while name, icon, quality art and
 * level come from itemId, quality and level. OnBuyClick closes guide step 20 if it is active,
 * ignores slots already taken, and then buys through BuyShopItemCmd with diamonds, after a
 * rewarded ad, or for free, showing the reward in a RewardSystem.
 */
using RSG;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemMediator : BaseMediator
{
    public Image Icon;
    public Image Quality;
    public Image QualityName;
    public Text Price;
    public Image Diamond;
    public Image Ad;
    public Button BtnBuy;
    public Text ItemName;
    public Image RedPoint;
    [SerializeField]
    private Text lvTxt;
    /// <summary>
    /// OnItemChange reads config and itemId without null checks, so SetData needs a bound item
    /// whose config is set.
    /// </summary>
    private ShopItemInfo shopItemInfo;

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
        this.shopItemInfo?.unregist(ShopItemInfo.ITEM_CHANGE, this.OnItemChange);
        return base.DoStop();
    }

    public void SetData(ShopItemInfo value)
    {
        // OnItemChange only turns badges on in its available branch, so both are hidden here;
        // otherwise a diamond slot rebound to a free slot would keep its diamond badge.
        Diamond.gameObject.SetActive(false);
        Ad.gameObject.SetActive(false);
        this.shopItemInfo?.unregist(ShopItemInfo.ITEM_CHANGE, this.OnItemChange);
        this.shopItemInfo = value;
        this.shopItemInfo?.regist(ShopItemInfo.ITEM_CHANGE, this.OnItemChange);
        this.OnItemChange();
    }

    private void OnItemChange(object[] args=null)
    {
        // A taken slot shows the sold-out label and hides the red point and both badges, whatever
        // its currency.
        if (shopItemInfo.receiveStatus == 1)
        {
            this.Price.text = "售罄";
            this.RedPoint.gameObject.SetActive(false);
            Diamond.transform.gameObject.SetActive(false);
            Ad.transform.gameObject.SetActive(false);
        }
        else
        {
            switch (this.shopItemInfo.config.Currency)
            {
                // Coin and Diamond both show the Diamond image with the config price; Free and
                // Vedio show the red point. A currency not listed leaves the price label
                // unchanged.
                case CurrencyType.Coin:
                    this.Diamond.transform.gameObject.SetActive(true);
                    this.Price.text = this.shopItemInfo.config.Price.ToString();
                    this.RedPoint.gameObject.SetActive(false);
                    break;
                case CurrencyType.Diamond:
                    this.Diamond.transform.gameObject.SetActive(true);
                    this.Price.text = this.shopItemInfo.config.Price.ToString();
                    this.RedPoint.gameObject.SetActive(false);
                    break;
                case CurrencyType.Free:
                    this.Price.text = "免费";
                    this.RedPoint.gameObject.SetActive(true);
                    break;
                case CurrencyType.Vedio:
                    this.Ad.transform.gameObject.SetActive(true);
                    this.Price.text = "领取";
                    this.RedPoint.gameObject.SetActive(true);
                    break;
            }
        }
        // The item table is indexed directly, without the ContainsKey check ChestItemMediator
        // uses, so itemId has to be present in it.
        ItemConfig itemConfig = this.app.configData.itemConfig[this.shopItemInfo.itemId];
        this.ItemName.text = ItemInfo.GetItemNameByQuality(itemConfig.Name, this.shopItemInfo.quality);
        this.Icon.sprite = this.app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
        this.Quality.sprite = this.app.assetSystem.LoadItemQualityBgAsset(this.shopItemInfo.quality);
        // Quality art is loaded for any quality above 0 but shown only above 1; at quality 0 the
        // previous sprite stays but is hidden.
        if (this.shopItemInfo.quality > 0)
        {
            this.QualityName.sprite = this.app.assetSystem.LoadItemQualityAsset(this.shopItemInfo.quality);
        }
        this.QualityName.gameObject.SetActive(this.shopItemInfo.quality > 1);
        // A level of 0 or below clears the level text.
        if (shopItemInfo.level > 0)
        {
            lvTxt.text = (shopItemInfo.level) + "级";
        }
        else
            lvTxt.text = "";
    }

    private void OnBuyClick()
    {
        // Guide step 20 is closed on any buy click, before the sold-out check, so a click on a
        // taken slot still closes it.
        if (this.app.appData.guideData.isInStep(20))
        {
            this.app.appData.guideData.closeIndex = 20;
            this.app.appData.guideData.commit();
            new SaveGuideDataCmd(app).Send();
        }
        if (this.shopItemInfo.receiveStatus == 1)
        {
            return;
        }
        switch (this.shopItemInfo.config.Currency)
        {
            // Coin slots have no purchase path here, so the click does nothing.
            case CurrencyType.Coin:
                break;
            case CurrencyType.Diamond:
                // Buying is allowed when the price equals the diamond balance; only a larger price
                // opens BuyDiamondSystem.
                if (this.shopItemInfo.config.Price > this.app.appData.userInfo.diamonds)
                {
                    this.stage.AddSystem(new BuyDiamondSystem());
                }
                else
                {
                    new BuyShopItemCmd(base.app).Send(this.shopItemInfo).Then(rewardData =>
                    {
                        if (rewardData != null)
                        {
                            // Position 2 reports 12106 and every other position reports 12108.
                            int eventId=(this.shopItemInfo.config.Pos==2? 12106 : 12108);
                            this.app.cpsSystem.EventRequest(eventId.ToString(), "1");
                            this.stage.AddSystem(new RewardSystem((RewardData)rewardData));
                        }
                    });
                }
                break;
            case CurrencyType.Vedio:
                this.app.adSystem.PlayRewardedVideoAd(1, delegate(bool isOver,
                    int adType)
                {
                    // The purchase is sent only when the ad reports isOver.
                    if (isOver)
                    {
                        this.app.cpsSystem.ExtraRequest("12109", "1");
                        new BuyShopItemCmd(base.app).Send(this.shopItemInfo).Then(delegate (object rewardData)
                        {
                            
                            this.app.cpsSystem.EventRequest("12107", "1");
                            this.stage.AddSystem(new RewardSystem((RewardData)rewardData));
                        });
                    }
                });
                break;
            case CurrencyType.Free:
                // Free slots are bought directly, and the reward is shown only for a non-null
                // result.
                new BuyShopItemCmd(base.app).Send(this.shopItemInfo).Then(delegate (object rewardData)
                {
                    if (rewardData != null)
                    {
                        this.app.cpsSystem.EventRequest("12105", "1");
                        this.stage.AddSystem(new RewardSystem((RewardData)rewardData));
                    }
                });
                break;
        }
    }
}
