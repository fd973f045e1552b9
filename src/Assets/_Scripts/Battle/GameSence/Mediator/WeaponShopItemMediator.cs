/*
 * Drives one row of the weapon shop list. setData fills in the name, fight power, level and icon
 * from an ItemConfig, picks diamond or coin pricing, and greys the row out when the item's ID is
 * above the merge data's UnlockId. Purchases and the merge data's buy-count-change event both lead
 * into OnBuyCountChangeUpdate, so the shown price is read again after a buy. setData has to run
 * before any click or event, since both read _data. DoStop unregisters the event before the row is
 * destroyed.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class WeaponShopItemMediator : BaseMediator
{
    [SerializeField]
    private Image Bg;
    [SerializeField]
    private Image weaponImg;
    [SerializeField]
    private Button purchaseBtn;
    [SerializeField]
    private Text coinTxt;
    [SerializeField]
    private Image costImg;
    [SerializeField]
    private Text lockTxt;
    [SerializeField]
    private Text weaponName;
    [SerializeField]
    private Text fightTxt;
    [SerializeField]
    private Text fightNum;
    [SerializeField]
    private Text Level;
    [SerializeField]
    private Sprite[] costSprites = new Sprite[2];
    [SerializeField]
    private Sprite[] bgSprites = new Sprite[2];
    [SerializeField]
    private Sprite unlock;
    private ItemConfig _data;
    private ItemInfo itemInfo;
    /// <summary>
    /// Set once in setData. It picks the currency for both the price label and the purchase path.
    /// </summary>
    private bool _isDiamond;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(purchaseBtn, onPurchaseBtnClick);
        app.appData.mergeData.regist("buy-count-change", OnBuyCountChangeUpdate);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.appData.mergeData.unregist("buy-count-change", OnBuyCountChangeUpdate);
        // The event was unregistered just before this, so merge data no longer calls back into a
        // destroyed row.
        Destroy(gameObject);
        return base.DoStop();
    }

    public void setData(ItemConfig data)
    {
        _data = data;
        weaponName.text = data.Name;
        fightNum.text = calFightNum().ToString();
        // Level is the config ID minus 10000, so ID 10007 shows level 7.
        Level.text = (_data.ID - 10000).ToString();
        weaponImg.sprite = app.assetSystem.LoadItemIconAsset(data.Icon);
        // Starts from the unlocked background; the locked branch below swaps it for the second
        // sprite.
        Bg.sprite = bgSprites[0];

        isShowBtn(true);

        _isDiamond = false;

        int level = _data.ID - 10000;
        int needMergeLevel = app.appData.mergeData.MergeLevel - 3;
        // Diamond pricing applies when the level equals MergeLevel - 3 or MergeLevel - 4 and is at
        // least 5. With MergeLevel 12, levels 9 and 8 qualify. With MergeLevel 8, levels 5 and 4
        // match, but only level 5 passes the level >= 5 check.
        if ((level == needMergeLevel || level == (needMergeLevel - 1)) && level >= 5)
        {
            _isDiamond = true;
            int DIAMOND_PURCHASE_LV_DIFF = app.configData.gameConfig[36].Value;
        }

        // Items past UnlockId are locked. A level equal to MergeLevel, MergeLevel - 1 or
        // MergeLevel - 2 gets a lock text naming MergeLevel + 3, + 2 or + 1. Any other locked
        // level clears the price and shows a plain locked text.
        if (_data.ID > app.appData.mergeData.UnlockId)
        {
            if (level == app.appData.mergeData.MergeLevel)
                lockTxt.text = "需合成" + (app.appData.mergeData.MergeLevel + 3) + "级";
            else if (level == (app.appData.mergeData.MergeLevel - 1))
                lockTxt.text = "需合成" + (app.appData.mergeData.MergeLevel + 2) + "级";
            else if (level == (app.appData.mergeData.MergeLevel - 2))
                lockTxt.text = "需合成" + (app.appData.mergeData.MergeLevel + 1) + "级";
            else
            {
                coinTxt.text = "";
                lockTxt.text = "未解锁";
            }
            isShowBtn(false);
            Bg.sprite = bgSprites[1];
            // overrideSprite is drawn in place of sprite, so the lock image covers the weapon icon
            // while sprite still holds the real icon.
            weaponImg.overrideSprite = unlock;
        }

        // Runs after the sprite choice so the size matches whichever image is actually shown.
        weaponImg.SetNativeSize();
        // Fills the price label now instead of waiting for the first buy-count event.
        OnBuyCountChangeUpdate(null);
    }

    private double calFightNum()
    {
        // Skills are set up on the new ItemInfo before the attribute refresh that produces fight.
        itemInfo = ItemUtils.CreateItem(app, _data.ID, 1);
        SkillUtils.InitItemSkills(app, itemInfo);
        AttributeUtils.RefreshSingleAttribute(itemInfo);
        return itemInfo.fight;
    }

    /// <summary>
    /// true shows the purchase button and price and hides the lock text; false does the reverse.
    /// </summary>
    private void isShowBtn(bool b)
    {
        lockTxt.gameObject.SetActive(!b);
        purchaseBtn.gameObject.SetActive(b);
        coinTxt.gameObject.SetActive(b);
    }

    /// <summary>
    /// Checks the balance in the row's currency. A shortfall opens the matching top-up system
    /// instead of buying.
    /// </summary>
    public void onPurchaseBtnClick()
    {
        if (_isDiamond)
        {
            int DIAMOND_PURCHASE_LV_DIFF = app.configData.gameConfig[36].Value;
            int costDiamond = app.appData.mergeData.GetDiamondPrice(_data.ID, _data.Diamond, DIAMOND_PURCHASE_LV_DIFF);
            if (app.appData.userInfo.diamonds < costDiamond)
            {
                stage.AddSystem(new BuyDiamondSystem());
                return;
            }
            DoPurchase();
        }
        else
        {
            System.Numerics.BigInteger costCoin = app.appData.mergeData.GetCurrentPrice(_data.ID, _data.Gold);
            // The coin balance is a string parsed into a BigInteger, so very large balances
            // compare exactly. A difference of exactly zero still buys.
            var difference = System.Numerics.BigInteger.Parse(app.appData.userInfo.coin) - costCoin;
            if (difference >= 0)
            {
                DoPurchase();
                return;
            }
            else
            {
                stage.AddSystem(new BuyCoinSystem());
            }
        }
    }

    private void DoPurchase()
    {
        // A purchase needs a free merge slot. Without one, only a tip is shown and no command is
        // sent.
        if (app.appData.mergeData.GetEmptySlot() == null)
        {
            app.tipsSystem.Show("位置已满");
            return;
        }
        // The buy command gets the ID and the currency flag. On success it shows a tip and reads
        // the price again for the label.
        new BuyWeaponCmd(app).Send(_data.ID, _isDiamond).Then(v =>
        {
            app.tipsSystem.Show("购买成功");
            OnBuyCountChangeUpdate(null);
        });
    }

    /// <summary>
    /// args is ignored; the method is also called directly with null.
    /// </summary>
    private void OnBuyCountChangeUpdate(object[] args)
    {
        if(_isDiamond)
        {
            int DIAMOND_PURCHASE_LV_DIFF = app.configData.gameConfig[36].Value;
            int costDiamond = app.appData.mergeData.GetDiamondPrice(_data.ID, _data.Diamond, DIAMOND_PURCHASE_LV_DIFF);
            coinTxt.text = costDiamond.ToString();
            costImg.sprite = costSprites[1];
        }
        else
        {
            // Coin prices are BigInteger and go through BigNumUtils for display. costSprites index
            // 0 is used for coins and index 1 for diamonds.
            coinTxt.text = BigNumUtils.ToString(app.appData.mergeData.GetCurrentPrice(_data.ID, _data.Gold));
            costImg.sprite = costSprites[0];
        }
    }
}
