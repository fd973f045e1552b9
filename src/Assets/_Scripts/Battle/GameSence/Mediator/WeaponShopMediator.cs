/*
 * Builds the weapon shop panel. DoInit fits the panel to the banner and notch space, then spawns
 * one WeaponShopItemMediator for each weapon config whose WeaponType is not Boss. Each row is
 * registered with the owning system and then filled through setData. The close button removes the
 * whole system from the stage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WeaponShopMediator : BaseMediator
{
    [SerializeField]
    private RectTransform adapter;
    [SerializeField]
    private Button closeBtn;
    [SerializeField]
    private Text titleTxt;
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private GameObject content;
    [SerializeField]
    private GameObject preItem;
    [SerializeField]
    private CurrencyViewMediator currenctMediator;

    public override RSG.IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);

        // Rows appear in the order of itemConfig.Values; no sorting is applied.
        List<ItemConfig> weaponConfigs = app.configData.itemConfig.Values.ToList().FindAll((item) =>
        {
            return item.EquipType == EquipType.Weapon && item.WeaponType != WeaponType.Boss;
        });
        int len = weaponConfigs.Count;
        for (int i = 0; i < len; i++)
        {
            WeaponShopItemMediator mediator = Instantiate(preItem, content.transform).GetComponent<WeaponShopItemMediator>();
            // The row joins the system's mediators before setData runs, so its DoInit registration
            // happens within the system's lifecycle.
            system.AddMediator(mediator);
            mediator.setData(weaponConfigs[i]);
        }

        app.touchSystem.Regist(closeBtn, onCloseClick);
        // The currency view is registered as a mediator of the same system as the rows.
        system.AddMediator(currenctMediator);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    private void onCloseClick()
    {
        // Closing removes the owning system from the stage rather than only hiding this panel.
        stage.RemoveBean(this.system);
    }
}
