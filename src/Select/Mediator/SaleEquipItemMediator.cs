/*
 * Shows one equipment cell in a selection grid, with icon, quality frame and level, and passes its
 * item to the shared RoleAndEquipData selection when tapped. DoInit must run before SetEquipData,
 * since both the highlight and the click read the shared selection data.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaleEquipItemMediator : BaseMediator
{
    public Button btnEquip;
    public Image Icon;
    public Image img_bg;
    public Image img_quality;
    public Image img_selected;
    [SerializeField]
    private Text lvTxt;

    private ItemInfo equipInfo;
    private RoleAndEquipData equipAndShipData;

    public override RSG.IPromise DoInit()
    {
        equipAndShipData = system.systemData as RoleAndEquipData;
        app.touchSystem.Regist(btnEquip, onEquipClick);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    public void SetEquipData(ItemInfo eInfo)
    {
        equipInfo = eInfo;
        img_selected.gameObject.SetActive(equipAndShipData.selectedList.IndexOf(equipInfo) >= 0);
        Icon.sprite = app.assetSystem.LoadItemIconAsset(equipInfo.config.Icon);
        Icon.SetNativeSize();
        img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(equipInfo.quality);
        // The level text is cleared first so a reused cell never keeps an old level; it is set
        // only for levels above 0, so 3 shows "3级".
        lvTxt.text = "";
        if (equipInfo.quality > 0)
        {
            img_quality.sprite = app.assetSystem.LoadItemQualityAsset(equipInfo.quality);
            img_quality.gameObject.SetActive(true);
        }
        else
        {
            img_quality.gameObject.SetActive(false);
        }
        if (eInfo.level > 0)
        {
            lvTxt.text = eInfo.level + "级";
        }
    }

    private void onEquipClick()
    {
        // Taps before SetEquipData has assigned an item are ignored.
        if (equipInfo == null)
        {
            return;
        }
        equipAndShipData.Select(equipInfo);
        equipAndShipData.commit();
        // The highlight is re-read from selectedList after Select, so it matches whatever Select
        // did.
        img_selected.gameObject.SetActive(equipAndShipData.selectedList.IndexOf(equipInfo) >= 0);

    }

}
