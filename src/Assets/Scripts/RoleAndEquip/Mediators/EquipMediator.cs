/*
 * Drives the equipment tab for the role being browsed. It lists owned equipment of one type as
 * EquipItemMediator slots, binds the worn slots in equips, fills a pooled set of attribute rows,
 * and flags worn slots that have a stronger owned item. A role change, from SELECT_ROLE_CHANGE or
 * the left/right buttons, moves the EQUIP_CHANGE listeners to the new role's EquipInfos and
 * refreshes every view. Assigning the private equipType property rebuilds the inventory list, and
 * the toggles, item changes and role changes all go through it. The equipType setter and
 * showRedPoint read currentRole, so a role change must set it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EquipMediator : BaseMediator
{
    public Button btnSale;
    public GameObject preEquipItem;
    public GameObject equipContent;
    public GameObject attributeContent;
    /// <summary>
    /// Worn-slot views. Index i is bound to currentRole.equipInfos[i], so the role needs at least
    /// this many EquipInfos.
    /// </summary>
    public List<WearEquipItemMediator> equips;
    public GameObject attributePrefab;
    public Text allZhandouli;
    [SerializeField]
    List<GameObject> redPoints;

    /// <summary>
    /// Pool of 16 attribute rows, created once in InitAttribute and reused on every refresh.
    /// </summary>
    List<EquipAttrItemMediator> attributes = new List<EquipAttrItemMediator>();
    /// <summary>
    /// Rows filled by the latest showAllAttributeContent, in display order. RefreshShowAttribute
    /// shows either the first four of them or all of them.
    /// </summary>
    List<EquipAttrItemMediator> usedAttributes = new List<EquipAttrItemMediator>();

    RectTransform equipAtrRectTra;
    /// <summary>
    /// Last chosen equipment type, starting at Weapon. Assigning it to equipType again rebuilds the
    /// list after item or role changes.
    /// </summary>
    EquipType _equipType = EquipType.Weapon;

    public Button BtnAttribute1;
    public Button BtnAttribute2;

    public Toggle BtnWeapon;
    public Toggle BtnHelm;
    public Toggle BtnClothes;
    public Toggle BtnShoes;
    public Toggle BtnJewelry;

    [SerializeField]Button BtnLeft;
    [SerializeField] Button BtnRight;

    /// <summary>
    /// False means the compact view of at most four rows. DoStart resets it on each open.
    /// </summary>
    bool isShowAttribute = false;

    private RoleInfo currentRole;
    public override RSG.IPromise DoInit()
    {
        InitWearEquip();
        InitAttribute();
        app.appData.itemData.regist("item-change", OnItemChange);
        // Only the turn-on callback sets the type; a toggle turning off changes nothing.
        BtnWeapon.onValueChanged.AddListener(delegate (bool v)
        {
            if (v)
            {
                equipType = EquipType.Weapon;
            }
        });
        BtnHelm.onValueChanged.AddListener(delegate (bool v)
        {
            if (v)
            {
                equipType= EquipType.Helm;
            }
        });
        BtnClothes.onValueChanged.AddListener(delegate (bool v)
        {
            if (v)
            {
                equipType = EquipType.Clothes;
            }
        });
        BtnShoes.onValueChanged.AddListener(delegate (bool v)
        {
            if (v)
            {
                equipType = EquipType.Shoes;
            }
        });
        BtnJewelry.onValueChanged.AddListener(delegate (bool v)
        {
            if (v)
            {
                equipType = EquipType.Jewelry;
            }
        });

        app.touchSystem.Regist(BtnAttribute1, OnAttributeClick);
        app.touchSystem.Regist(BtnAttribute2, OnAttributeClick);
        app.touchSystem.Regist(btnSale, onSaleClick);
        app.touchSystem.Regist(BtnLeft, OnBtnLeftClick);
        app.touchSystem.Regist(BtnRight, OnBtnRightClick);
        app.appData.userInfo.regist(UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        isShowAttribute = false;
        BtnAttribute1.gameObject.SetActive(true);
        BtnAttribute2.gameObject.SetActive(false);
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        for (int i = 0; i < currentRole.equipInfos.Count; i++)
        {
            currentRole.equipInfos[i].unregist("EQUIP_CHANGE", OnEquipChange);
        }
        app.appData.userInfo.unregist(UserInfo.SELECT_ROLE_CHANGE,OnSelectRoleChange);
        app.appData.itemData.unregist("item-change", OnItemChange);
        Destroy(gameObject);
        return base.DoStop();
    }

    void InitWearEquip()
    {
        for (int i = 0; i < equips.Count; i++)
        {
            system.AddMediator(equips[i]);
        }
    }

    void InitAttribute()
    {
        // Fixed pool size: showAllAttributeContent indexes attributes[count] directly, so at most
        // 16 rows can be filled.
        for (int i = 0; i < 16; i++)
        {
            GameObject aObj = GameObject.Instantiate(attributePrefab, attributeContent.transform);
            EquipAttrItemMediator data = aObj.GetComponent<EquipAttrItemMediator>();
            aObj.SetActive(false);
            attributes.Add(data);
        }
    }

    void OnSelectRoleChange(params object[] obj)
    {
        // Detach from the previous role's equipment so that its changes stop refreshing this view.
        if (currentRole!=null)
        {
            for (int i = 0; i < currentRole.equipInfos.Count; i++)
            {
                currentRole.equipInfos[i].unregist("EQUIP_CHANGE", OnEquipChange);
            }
        }
        
        currentRole = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        for (int i = 0; i < currentRole.equipInfos.Count; i++)
        {
            currentRole.equipInfos[i].regist("EQUIP_CHANGE", OnEquipChange);
        }
        for (int i = 0; i<equips.Count; i++)
        {
            equips[i].SetEquipData(currentRole.equipInfos[i]);
        }
        // Refresh attributes and red points for the new role. Reassigning the stored type then
        // rebuilds the inventory for the new role's career.
        OnEquipChange();
        equipType = _equipType;
    }

    private void OnItemChange(params object[] obj)
    {
        // Any inventory change rebuilds the list by reassigning the same type.
        equipType = _equipType;
    }

    /// <summary>
    /// Setter-only property: assigning it hands every existing slot to the system for removal and
    /// recreates slots for the type and currentRole's career.
    /// </summary>
    private EquipType equipType
    {
        set
        {
            _equipType = value;
            //装备
            for (int i = 0; i < equipContent.transform.childCount; i++)
            {
                Transform child = equipContent.transform.GetChild(i);
                system.RemoveBean(child.GetComponent<EquipItemMediator>());
            }
            List<ItemInfo> equipList = app.appData.itemData.GetEquipByTypeAndCareer(_equipType, currentRole.config.Career);
            // Ascending by quality, in place; for example, qualities 3, 1, 2 become 1, 2, 3.
            equipList.Sort((ItemInfo a, ItemInfo b) => { return a.quality - b.quality; });
            for (int i = 0; i < equipList.Count; i++)
            {
                var item = equipList[i];
                GameObject equip = GameObject.Instantiate(preEquipItem, equipContent.transform);
                EquipItemMediator aEquip = equip.GetComponent<EquipItemMediator>();
                // Each new slot is registered with the system, then bound to its item, which
                // subscribes it and draws it.
                system.AddMediator(aEquip);
                aEquip.SetItemData(item);
            }
        }
    }

    void OnEquipChange(params object[] args)
    {
        // Attributes are recomputed first so that the rows and total below read updated values.
        AttributeUtils.RefreshAllAttribute(currentRole);
        showAllAttributeContent(currentRole);
        showRedPoint();
    }

    void OnAttributeClick()
    {
        // The two buttons are shown alternately, so only one is visible for the current mode.
        isShowAttribute = !isShowAttribute;
        BtnAttribute1.gameObject.SetActive(!isShowAttribute);
        BtnAttribute2.gameObject.SetActive(isShowAttribute);
        RefreshShowAttribute();
    }
    void onSaleClick()
    {
        app.cpsSystem.EventRequest("15021", "1");
        stage.AddSystem(new SaleSystem(), systemData);
    }

    /// <summary>
    /// Rows 0 to 3 of usedAttributes stay visible in both modes; the rest appear only in the full
    /// view. The forced layout rebuild resizes the content in the same frame.
    /// </summary>
    void RefreshShowAttribute()
    {
        for (int i = 0; i < usedAttributes.Count; i++)
        {
            EquipAttrItemMediator attributeItem = usedAttributes[i];
            if (isShowAttribute)
            {
                attributeItem.gameObject.SetActive(true);
            }
            else
            {
                if (i >= 4)
                {
                    attributeItem.gameObject.SetActive(false);
                }
                else
                {
                    attributeItem.gameObject.SetActive(true);
                }
            }
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(attributeContent.GetComponent<RectTransform>());
    }

    void showAllAttributeContent(RoleInfo role)
    {
        allZhandouli.text = role.fight + "";
        usedAttributes.Clear();
        int count = 0;
        AttributeComponent attributeComponent = role.GetComponent<AttributeComponent>();
        for (int i = 0; i < attributeComponent.attributes.Count; i++)
        {
            BaseFloatAttribute attribute = attributeComponent.attributes[i];
            // A row is used only when the attribute is flagged to show, is non-zero and its icon
            // is not 6. Icons 7 and 5 display the component's moveSpeedValue and attackSpeedValue
            // instead of the raw value.
            if (attribute.show && attribute.value != 0 && attribute.icon != 6)
            {
                var eAItem = attributes[count];
                if(attribute.icon==7)
                {
                    eAItem.SetAttribute(attribute.type, attribute.name, attributeComponent.moveSpeedValue);
                }
                else if (attribute.icon == 5)
                {
                    eAItem.SetAttribute(attribute.type, attribute.name, attributeComponent.attackSpeedValue);
                }
                else
                {
                    eAItem.SetAttribute(attribute.type, attribute.name, attribute.value);
                }
                
                usedAttributes.Add(eAItem);
                count++;
            }
        }
        // With two or fewer real rows, pool rows 3 and 4 are appended as blanks (type -1, empty
        // name, 0). For example, two attributes fill rows 0 and 1 and then rows 3 and 4 are added,
        // so row 2 stays unused and is hidden below.
        if (usedAttributes.Count <= 2)
        {
            EquipAttrItemMediator attributeItem = attributes[3];
            attributeItem.SetAttribute(-1, "", 0);
            usedAttributes.Add(attributeItem);
            attributeItem = attributes[4];
            attributeItem.SetAttribute(-1, "", 0);
            usedAttributes.Add(attributeItem);
        }

        // Hide every pooled row that is not in usedAttributes; used rows get their visibility from
        // RefreshShowAttribute.
        for (int i=0;i< attributes.Count;i++)
        {
            if(usedAttributes.IndexOf(attributes[i]) < 0)
            {
                attributes[i].gameObject.SetActive(false);
            }
        }
        RefreshShowAttribute();
    }

    void OnBtnLeftClick()
    {
        // Scans roles from the end and takes the first one with status 2 or more and an id below
        // the selected one. For example, with selected id 3 and roles 1, 2, 3 listed in ascending
        // order and all unlocked, role 2 is chosen.
        if (app.appData.userInfo.selectRoleId > app.configData.roleConfig.Keys.Min())
        {
            for (int i = app.appData.roles.Count - 1; i >= 0; i--)
            {
                RoleInfo roleInfo = app.appData.roles[i];
                if (roleInfo.status >= 2)
                {
                    if (app.appData.userInfo.selectRoleId > roleInfo.roleId)
                    {
                        app.appData.userInfo.selectRoleId = roleInfo.roleId;
                        // The selection is committed, an item change is raised, the hero in use is
                        // switched by command, and this view refreshes itself directly.
                        app.appData.userInfo.commit();
                        app.appData.itemData.ItemChange();
                        app.appData.itemData.commit();
                        new ChangeUseHeroCmd(app).Send(roleInfo);
                        OnSelectRoleChange();
                        return;
                    }
                }
            }
        }
    }

    void OnBtnRightClick()
    {
        // Mirror of the left button: scans forward for the first role with status 2 or more and a
        // higher id. It does nothing at the highest configured id or when no such role exists.
        if (app.appData.userInfo.selectRoleId < app.configData.roleConfig.Keys.Max())
        {
            for (int i = 0; i < app.appData.roles.Count; i++)
            {
                RoleInfo roleInfo = app.appData.roles[i];

                if (roleInfo.status >= 2)
                {
                    if (app.appData.userInfo.selectRoleId < roleInfo.roleId)
                    {
                        app.appData.userInfo.selectRoleId = roleInfo.roleId;
                        app.appData.userInfo.commit();
                        app.appData.itemData.ItemChange();
                        app.appData.itemData.commit();
                        new ChangeUseHeroCmd(app).Send(roleInfo);
                        OnSelectRoleChange();
                        return;
                    }
                }
            }
        }
    }

    void showRedPoint()
    {
        ItemInfo minFightingCapacityItem = null;
        for (int i=0;i< redPoints.Count;i++)
        {
            // Reset for each slot so that one slot's result does not carry over to the next.
            minFightingCapacityItem = null;
            EquipInfo equipinfo = currentRole.equipInfos[i];
            EquipType equipType = EquipInfo.GetTypeByPos(equipinfo.pos);
            List<ItemInfo> items = app.appData.itemData.GetEquipByTypeAndCareer(equipType, currentRole.config.Career);
            // Descending by fight, so items[0] is the strongest candidate; for example, 50, 120,
            // 80 becomes 120, 80, 50.
            items.Sort(delegate (ItemInfo a, ItemInfo b)
            {
                return b.fight - a.fight;
            });
             
            if(items.Count>0)
            {
                // The point shows when any item of that type exists and the slot is either empty
                // or holds a weaker item; equal fight shows nothing.
                if(equipinfo.itemInfo ==null||equipinfo.itemInfo.fight < items[0].fight)
                {
                    minFightingCapacityItem = items[0];
                }
            } 
            redPoints[i].SetActive((minFightingCapacityItem!=null));
        }
    }
}
