/*
 * Shows one owned equipment item in the inventory list. SetItemData binds an ItemInfo, subscribes
 * updateItem to its "state-change" event, and draws the icon, quality frames, level text, in-use
 * marker and a red point. The red point compares this item's fight with the item returned by the
 * current role's GetMaxFightByType for the same equip type. Clicking the slot opens a WinEquipDes
 * detail window and registers its EquipDesMediator. DoStop drops the subscription before
 * destroying the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EquipItemMediator : BaseMediator
{
    public Button btnEquip;
    public Image Icon;
    public Image img_bg;
    public Image img_quality;
    public Image img_selected;
    public GameObject RedPoint;
    public GameObject use;



    [SerializeField]
    private Text lvTxt;

    /// <summary>
    /// Bound item; null means an empty slot. Only one subscription is held at a time, because
    /// SetItemData unregisters the previous item first.
    /// </summary>
    private ItemInfo itemInfo;

    public override RSG.IPromise DoInit()
    {
        app.touchSystem.Regist(btnEquip, onEquipClick);

        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        if(itemInfo!=null)
        {
            itemInfo.unregist("state-change", updateItem);
        }
        Destroy(gameObject);
        return base.DoStop();
    }

    public void SetItemData(ItemInfo eInfo)
    {
        // Unsubscribe the old item so that a reused slot is not redrawn by that item's later
        // events.
        if (itemInfo != null)
        {
            itemInfo.unregist("state-change", updateItem);
        }
        itemInfo = eInfo;
        itemInfo.regist("state-change", updateItem);
        updateItem();
    }

    /// <summary>
    /// args is ignored; the slot always rereads itemInfo, so this works both as an event callback
    /// and as a direct call.
    /// </summary>
    public void updateItem(params object[] args)
    {
        if (itemInfo == null)
        {
            // An empty slot hides the icon and marker and falls back to the quality 1 frames.
            use.gameObject.SetActive(false);
            Icon.gameObject.SetActive(false);
            lvTxt.text = "";
            img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(1);
            img_quality.sprite=app.assetSystem.LoadItemQualityAsset(1);
        }
        else
        {
            Icon.gameObject.SetActive(true);
            Icon.sprite = app.assetSystem.LoadItemIconAsset(itemInfo.config.Icon);
            Icon.SetNativeSize();
            img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(itemInfo.quality);
            img_quality.sprite = app.assetSystem.LoadItemQualityAsset(itemInfo.quality);
            // Weapons never show a level, and other types show it only above 0; for example, level
            // 3 gives "3级".
            if (itemInfo.config.EquipType != EquipType.Weapon&&itemInfo.level>0)
            {
                lvTxt.text = itemInfo.level.ToString()+ "级";
            }
            else
            {
                lvTxt.text = "";
            }
            use.SetActive(itemInfo.state);
            EquipInfo minFightingCapacityItem=app.appData.roles.Find(r=>r.roleId== app.appData.userInfo.roldId).GetMaxFightByType(itemInfo.config.EquipType);
            bool isUpgrade = false;
            // An empty slot of that type always counts as an upgrade. Otherwise the point shows
            // only when this item's fight is strictly higher, so equal fight stays hidden.
            if(minFightingCapacityItem.itemInfo==null)
            {
                isUpgrade = true;
            }
            else
            {
                isUpgrade = minFightingCapacityItem.itemInfo.fight < itemInfo.fight;
            }
            RedPoint.SetActive(isUpgrade);
        }
    }

    private void onEquipClick()
    {
        if(itemInfo == null)
        {
            return;
        }

        var obj = GameObject.Instantiate(app.assetSystem.LoadGameObject("RoleAndEquip/Prefabs/WinEquipDes"));
        app.layerSystem.addToUILayer(obj.GetComponent<RectTransform>());
        var data = obj.GetComponent<EquipDesMediator>();
        // The detail window receives the same ItemInfo instance that this slot displays.
        data.itemInfo = itemInfo;
        system.AddMediator(data);
    }
}
