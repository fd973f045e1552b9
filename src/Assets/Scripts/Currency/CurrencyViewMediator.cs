/*
 * Shows the coin and diamond balances and opens the buy panels from its two plus buttons. It
 * listens for the user info's coin and diamond change events between DoInit and DoStop, and
 * DoStart fills both texts once, so the panel is correct before any change event arrives.
 */
using system.data;
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;
using RSG;

public class CurrencyViewMediator : BaseMediator
{
    [SerializeField]
    private Button addCoin;
    [SerializeField]
    private Button addDiamond;
    [SerializeField]
    private Text coinTxt;
    [SerializeField]
    private Text diamondTxt;
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(addCoin, addCoinClick);
        app.touchSystem.Regist(addDiamond, addDiamondClick);
        // The coin event uses the UserInfo constant, while the diamond event uses a literal name;
        // both must match the names UserInfo raises.
        app.appData.userInfo.regist(UserInfo.COIND_CHANGE, OnCoinChange);
        app.appData.userInfo.regist("diamond-change", OnDiamondChange);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Called with null because the handlers ignore their arguments.
        OnCoinChange(null);
        OnDiamondChange(null);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Removes the same handlers that DoInit added, so a stopped view gets no more updates.
        app.appData.userInfo.unregist(UserInfo.COIND_CHANGE, OnCoinChange);
        app.appData.userInfo.unregist("diamond-change", OnDiamondChange);
        return base.DoStop();
    }

    void OnCoinChange(object[] args)
    {
        coinTxt.text = BigNumUtils.ToString(app.appData.userInfo.coin);
    }

    void OnDiamondChange(object[] args)
    {
        diamondTxt.text = app.appData.userInfo.diamonds.ToString();
    }

    public void addCoinClick()
    {
        stage.AddSystem(new BuyCoinSystem());

    }
    public void addDiamondClick()
    {
        stage.AddSystem(new BuyDiamondSystem());
    }
}
