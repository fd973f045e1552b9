/*
 * Offers a coin grant sized from the player's merge level, which can be claimed directly or after
 * a rewarded ad. DoInit computes the amount once into gold, and the claim adds gold / 100 to the
 * coin balance, saves it and closes the panel.
 */
using system.data;
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;
using system.resource.config;
using RSG;

public class BuyCoinMediator : BaseMediator
{
    public Text TextNum;
    [SerializeField]
    private Button btnClose;
    
    private BigInteger gold;

    public override IPromise DoInit()
    {
        app.cpsSystem.EventRequest("8001", "1");
        // Uses the item two merge levels below the current one, never lower than level 1; merge
        // level 2 or less maps to item 10001.
        int mergeLevel = app.appData.mergeData.MergeLevel - 2;
        mergeLevel = mergeLevel >= 1 ? mergeLevel : 1;
        ItemConfig itemConfig = app.configData.itemConfig[10000 + mergeLevel];
        gold = app.appData.mergeData.GetCurrentPrice(itemConfig.ID, itemConfig.Gold);
        // For merge level 5 with item 10003 priced at 500: 500 * 95 * 2 + 1000 = 96000, shown and
        // granted as 960 coins.
        gold = gold * (100 - app.appData.mergeData.MergeLevel) * 2 + 1000;
        // BigInteger division drops the remainder, so the shown amount matches what
        // BtnReceiveClick adds.
        TextNum.text = BigNumUtils.ToString(gold / 100);
        app.touchSystem.Regist(btnClose, onCloseClick);
        return base.DoInit();
    }

    public void BtnDoubleClick()
    {
        app.cpsSystem.ExtraRequest("8003", "1");
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if (isOver)
            {
                app.cpsSystem.ExtraRequest("8004", "1");
                BtnReceiveClick(1);
            }
        });
    }

    public void BtnReceiveClick(int index = 1)
    {
        // Coins are stored as a decimal string, so the value is parsed to BigInteger, increased
        // and written back.
        app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + gold / 100).ToString();
        // Commit runs after the save resolves, while the panel closes right away without waiting.
        new SaveUserInfoCmd(app).Send().Then((v) =>
        {
            app.appData.userInfo.commit();
        });
        closeUI();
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

    void onCloseClick()
    {
        app.cpsSystem.EventRequest("8002", "1");
        closeUI();
    }

    public void closeUI()
    {
        stage.RemoveBean(system);
    }
}
