/*
 * Detail popup for one equipment item held in itemInfo, which has to be assigned before DoInit.
 * For an equipped item (state true), the action button offers unequip unless the item is a weapon.
 * For an unequipped item, it offers equip only when IsCareerWeapon accepts the current role's
 * career. DoInit then fills the icon, quality, level, fight and name, and adds one
 * EquipAttrItemMediator row per shown, nonzero attribute. The action sends EquipOffCmd or
 * EquipOnCmd and then closes the popup by removing this mediator from its system.
 */
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class EquipDesMediator : BaseMediator
{
    public Button btnUse;
    public Button btnClose;
    public Image ItemBg;
    public Image icon;
    public Image quality;
    public Text equipName;
    public Text zhandouli;
    public Text qualityName;
    public Text Operate;
    public GameObject attributeContent;
    public GameObject attributePrefab;
    public ItemInfo itemInfo;
    [SerializeField] private Text lvTxt;
    private RoleAndEquipData equipAndShipData;

    public override IPromise DoInit()
    {
        // The cast requires the owning system's data to be a RoleAndEquipData.
        equipAndShipData = (RoleAndEquipData)systemData;
        // The role whose roleId matches the user's roldId; its career decides below whether equip
        // is offered.
        var role = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        app.touchSystem.Regist(btnUse,onUseClick);
        app.touchSystem.Regist(btnClose,onCloseClick);
        if (itemInfo.state)
        {
            if (itemInfo.config.EquipType == EquipType.Weapon)
            {
                btnUse.gameObject.SetActive(false);
            }
            else
            {
                Operate.text = "脱下";
                btnUse.gameObject.SetActive(true);
            }
            
        }
        else
        {
            if (!ItemInfo.IsCareerWeapon(itemInfo,role.config.Career))
            {
                btnUse.gameObject.SetActive(false);
            }
            else
            {
                Operate.text = "装备";
                btnUse.gameObject.SetActive(true);
            }
        }

        icon.sprite = app.assetSystem.LoadItemIconAsset(itemInfo.config.Icon);
        icon.SetNativeSize();
        ItemBg.sprite = app.assetSystem.LoadItemQualityBgAsset(itemInfo.quality);
        quality.sprite =  app.assetSystem.LoadItemQualityAsset(itemInfo.quality);
        qualityName.text = itemInfo.GetQualityName();
        // Weapons and level-0 items show no level text.
        if (itemInfo.config.EquipType != EquipType.Weapon && itemInfo.level > 0)
        {
            lvTxt.text = itemInfo.level + "级";
        }
        else
        {
            lvTxt.text = "";
        }
        SetAllGrade();
        AddBaseSkill();
        return base.DoInit();
    }

    public override IPromise DoStart()
    {

        return base.DoStart();
    }

    public void SetAllGrade()
    {
        zhandouli.text = "战斗力:" + itemInfo.fight;
        equipName.text = itemInfo.config.Name;
    }

    /// <summary>
    /// 添加装备属性加成
    /// </summary>
    public void AddBaseSkill()
    {
        var attCom = itemInfo.GetComponent<AttributeComponent>();
        for (int i = 0; i < attCom.attributes.Count; i++)
        {
            var att = attCom.attributes[i];
            // Attributes with value 0 or with show off produce no row.
            if (att.value != 0 && att.show)
            {
                // Rows are registered with the system, so they stop with it.
                var item = Instantiate(attributePrefab, attributeContent.transform).GetComponent<EquipAttrItemMediator>();
                system.AddMediator(item);
                item.SetAttribute(att.type, att.name, att.value);
            }
        }
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }


    private void onUseClick()
    {
        if (itemInfo.state)
        {
            // Mirrors DoInit: an equipped weapon gets no command.
            if (itemInfo.config.EquipType != EquipType.Weapon)
            {
                new EquipOffCmd(app).Send(itemInfo);
            }
            
        }
        else
        {
            // Equips onto the current role, and EquipOnCmd marks whatever that slot held as
            // unequipped.
            new EquipOnCmd(app).Send(itemInfo,app.appData.userInfo.roldId);
        }
        // The popup closes without waiting for either command's promise.
        onCloseClick();
    }

    private void onCloseClick()
    {
        system.RemoveBean(this);
    }

}
