/*
 * Drives one shop box cell. SetData binds a ShopBoxInfo, and OnItemChange redraws name, icon,
 * price and hint panels from its config and the shared purchase record. The cell listens both to
 * the box's ITEM_CHANGE and to ShopBoxesData TIME_CHANGE, so a box reroll or a new refresh time
 * redraws it; DoStop removes both listeners and the update registration. Buying at position 4
 * spends diamonds at a price that grows with each purchase, while any other position plays a
 * rewarded ad first. BuyShopBoxCmd performs the purchase and a RewardSystem shows what it returns.
 */
using RSG;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChestItemMediator : BaseMediator, UpdateAble
{
	public Image Icon;
	public Text ItemName;
	public GameObject Ad;
	
	public GameObject Diamond;
	public Text Price;
	public Button BtnDesc;
	public GameObject Desc;
	public Text DescTxt;
	public GameObject DescTxt1;
	public GameObject DescTxt2;
	public Button BtnHelp;
	public GameObject Help;
	public GameObject HelpTxt1;
	public GameObject HelpTxt2;
	public Button BtnBuy;
	/// <summary>
	/// OnItemChange, showDescTxt and the click handlers read shopBoxInfo.config without a null
	/// check, so they expect SetData to have bound a box whose config is set.
	/// </summary>
	private ShopBoxInfo shopBoxInfo;

	public override IPromise DoInit()
	{
		this.app.appData.shopBoxesData.regist(ShopBoxesData.TIME_CHANGE, this.OnWoodTimeChange);
		this.app.touchSystem.Regist(this.BtnBuy, new Action(this.OnBuyClick));
		this.app.touchSystem.Regist(this.BtnHelp, new Action(this.OnHelpClick));
		this.app.touchSystem.Regist(this.BtnDesc, new Action(this.OnDescClick));
		return base.DoInit();
	}

	public override IPromise DoStart()
	{
		app.updateSystem.regist(this);
		return base.DoStart();
	}

	public override IPromise DoStop()
	{
		this.shopBoxInfo?.unregist(ShopBoxInfo.ITEM_CHANGE, this.OnItemChange);
		app.updateSystem.unregist(this);
		this.app.appData.shopBoxesData.unregist(ShopBoxesData.TIME_CHANGE, this.OnWoodTimeChange);
		return base.DoStop();
	}

	public void SetData(ShopBoxInfo value)
	{
		// The old box is unregistered before the swap so its later changes no longer redraw this
		// cell; the direct OnItemChange call draws the new box at once instead of waiting for an
		// event.
		this.shopBoxInfo?.unregist(ShopBoxInfo.ITEM_CHANGE, this.OnItemChange);
		this.shopBoxInfo = value;
		this.shopBoxInfo?.regist(ShopBoxInfo.ITEM_CHANGE, this.OnItemChange);
		this.OnItemChange();
	}
	
	private void OnItemChange(object[] args=null)
	{
        // An item id missing from the item table logs and returns early, leaving the previous
        // visuals in place and skipping showDescTxt.
        if (!app.configData.itemConfig.ContainsKey(shopBoxInfo.config.ItemID))
        {
            AppLog.Log("物品表找不到id: " + shopBoxInfo.config.ItemID);
            return;
        }
        ItemConfig itemConfig = app.configData.itemConfig[shopBoxInfo.config.ItemID];
        this.ItemName.text = itemConfig.Name;
        this.Icon.sprite = this.app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
        // Every optional part is hidden first; the currency switch below turns back on only the
        // badge for its currency, and a currency it does not list leaves both badges hidden and
        // Price unchanged.
        Desc.SetActive(false);
        Help.SetActive(false);
        Ad.SetActive(false);
        Diamond.SetActive(false);
        HelpTxt1.SetActive(this.shopBoxInfo.config.Pos == 4);
        HelpTxt2.SetActive(this.shopBoxInfo.config.Pos == 5);
        int buyCount = 0;
        // TryGetValue leaves buyCount at 0 when this Pos has no record, so the first purchase
        // costs the base Price; with Price 50 and two earlier purchases the label shows 50 × 3 =
        // 150.
        app.appData.shopBoxesData.boxBuyRecord.TryGetValue(this.shopBoxInfo.config.Pos,out buyCount);
        switch (this.shopBoxInfo.config.Currency)
        {
            case CurrencyType.Diamond:
                this.Diamond.SetActive(true);
                this.Price.text = (this.shopBoxInfo.config.Price*(buyCount+1)).ToString();
                break;
            case CurrencyType.Vedio:
                Ad.SetActive(true);
                this.Price.text = "领取";
                break;
        }
        showDescTxt();
    }
	
	
	/// <summary>
	/// A refresh-time change can come with a rerolled box, so the whole cell is redrawn.
	/// </summary>
	private void OnWoodTimeChange(object[] args)
	{
		OnItemChange();
		secondUpdate();
	}

	public void frameUpdate(float delta)
	{
	}

	public void secondUpdate()
	{
	}

	private void OnBuyClick()
	{
		// Position 4 recomputes the same growing price OnItemChange shows and buys only when
		// diamonds cover it; with too few diamonds BuyDiamondSystem opens instead.
		if (this.shopBoxInfo.config.Pos == 4)
		{
            int buyCount = 0;
            app.appData.shopBoxesData.boxBuyRecord.TryGetValue(this.shopBoxInfo.config.Pos, out buyCount);
            if (this.app.appData.userInfo.diamonds >= this.shopBoxInfo.config.Price * (buyCount + 1))
		    {
                new BuyShopBoxCmd(base.app).Send(shopBoxInfo).Then(delegate (object v)
                {
                    // A null result means nothing was bought; on success the cell is redrawn so
                    // the price reflects the new purchase count, and the reward is shown.
                    if (v != null)
                    {
                        this.app.cpsSystem.EventRequest("12201", "1");
                        OnItemChange();
                        this.stage.AddSystem(new RewardSystem((RewardData)v));
                    }
                });
            }
		    else
		    {
			    this.stage.AddSystem(new BuyDiamondSystem());
		    }
        }
		else
		{
            // Every other position goes through a rewarded ad, and the purchase is sent only when
            // the ad reports isOver.
            this.app.cpsSystem.ExtraRequest("12202", "1");
			this.app.adSystem.PlayRewardedVideoAd(2, delegate(bool isOver, int adType)
			{
				if (isOver)
				{
					this.app.cpsSystem.ExtraRequest("12203", "1");
					new BuyShopBoxCmd(base.app).Send(this.shopBoxInfo).Then(delegate(object v)
					{
                        if (v != null)
                        {
                            this.stage.AddSystem(new RewardSystem((RewardData)v));
                        }
					});
                    // This runs as soon as the command is sent, without waiting for its result.
                    showDescTxt();
                }
			});
		}
	}
    /// <summary>
    /// Position 4 has no description panel. Otherwise the panel is shown: an award count of 1 or
    /// less shows DescTxt2 with blank text, and a larger count shows DescTxt1 with the number, so a
    /// count of 3 displays "3".
    /// </summary>
    private void showDescTxt()
    {
        if (this.shopBoxInfo.config.Pos == 4)
            return;
        Desc.SetActive(true);
        string descText;
        if (this.app.appData.shopBoxesData.ShopBox2AwardCount <= 1)
        {
            DescTxt1.SetActive(false);
            DescTxt2.SetActive(true);
            descText = "";
        }
        else
        {
            DescTxt1.SetActive(true);
            DescTxt2.SetActive(false);
            descText =  this.app.appData.shopBoxesData.ShopBox2AwardCount.ToString();
        }
        DescTxt.text = descText;
    }

	private void OnHelpClick()
	{
        Help.SetActive(!Help.activeSelf);
    }

    private void OnDescClick()
    {
        // Position 4 cells have no description panel, so the click is ignored.
        if (this.shopBoxInfo.config.Pos == 4)
            return;
        Desc.SetActive(!Desc.activeSelf);
        showDescTxt();
    }
}
