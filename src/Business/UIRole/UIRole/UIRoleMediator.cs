/*
 * Drives the 3D hero preview: the hero prefab for the user's selected role is instantiated under
 * ModelParent, its weapon is mounted on a child bone, and the model is rebuilt whenever the
 * selection changes. UIRoleData events rotate the hero, trigger animations after a short delay,
 * spawn an effect or swap the weapon skin. An EQUIP_CHANGE listener on the role's first equip slot
 * rebuilds the weapon and moves to the new slot on every hero rebuild. DoStart builds the first
 * model.
 */
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using System;


public class UIRoleMediator : BaseMediator
{
    public Transform ModelParent;
    Animator hero;
    Transform weapon;
    RoleInfo currentSelect;
    EquipInfo currentWeapon;
    UIRoleData uiRoleData;
    public override IPromise DoInit()
    {
        uiRoleData = systemData as UIRoleData;
        app.appData.userInfo.regist(UserInfo.SELECT_ROLE_CHANGE, RefreshHeroModel);
        uiRoleData.regist(UIRoleData.MOTION_CHANGE, OnMotionChange);
        uiRoleData.regist(UIRoleData.ANGLE_CHANGE, OnAngleChange);
        uiRoleData.regist(UIRoleData.CREATE_CAI_DAI, CreateCaiDai);
        uiRoleData.regist(UIRoleData.CHANGE_WEAPON_SKIN, ChangeWeaponSkin);
        return base.DoInit();
    }


    public override IPromise DoStart()
    {
        RefreshHeroModel(null);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        CancelInvoke();
        app.appData.userInfo.unregist(UserInfo.SELECT_ROLE_CHANGE, RefreshHeroModel);
        // Relies on currentWeapon having been set by the RefreshHeroModel call in DoStart.
        currentWeapon.unregist("EQUIP_CHANGE", RefreshWeaponModel);
        uiRoleData.unregist(UIRoleData.MOTION_CHANGE, OnMotionChange);
        uiRoleData.unregist(UIRoleData.ANGLE_CHANGE, OnAngleChange);
        uiRoleData.unregist(UIRoleData.CREATE_CAI_DAI, CreateCaiDai);
        uiRoleData.unregist(UIRoleData.CHANGE_WEAPON_SKIN, ChangeWeaponSkin);
        return base.DoStop();
    }

    void CreateCaiDai(object[] obj)
    {
  GameObject caidai= UnityEngine.Object.Instantiate(app.assetSystem.LoadGameObject("Battle/Prefabs/chaidai"), ModelParent);
        // The effect is parented to ModelParent but placed in world space, 2.76 units above this
        // mediator's own transform.
        caidai.transform.position = transform.position + new Vector3(0, 2.76f, 0);
    }
    void OnAngleChange(object[] obj)
    {
        hero.transform.localEulerAngles = uiRoleData.localEulerAngles;
    }
    void OnMotionChange(object[] args)
    {
        // Invoke finds the method by its name string, so renaming setMotion stops motion triggers
        // without a compile error; CancelInvoke in DoStop drops a call that is still pending.
        Invoke("setMotion", 0.1f);
    }

    void setMotion()
    {
        // The enum value's name is used as the Animator trigger, so MotionState names must match
        // the controller's trigger parameters.
        hero.SetTrigger(uiRoleData.motion.ToString());
    }

    void RefreshHeroModel
 (object[] obj)
    {
        // Destroying the hero also takes its mounted weapon, but weapon is destroyed and cleared
        // here so the following RefreshWeaponModel finds no stale reference.
        if (hero != null)
        {
            UnityEngine.Object.Destroy(hero.gameObject);
            if (weapon != null)
            {
                UnityEngine.Object.Destroy(weapon.gameObject);
                weapon = null;
            }

        }

        // Removes the listener from the previous role's weapon before currentWeapon is replaced,
        // so only one slot triggers rebuilds at a time.
        if (currentWeapon != null)
        {
            currentWeapon.unregist("EQUIP_CHANGE", RefreshWeaponModel);
        }


        currentSelect = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.selectRoleId);

        hero = UnityEngine.Object.Instantiate(app.assetSystem.LoadGameObject(currentSelect.config.Res)).GetComponent<Animator>();
        hero.transform.SetParent(ModelParent);
        hero.transform.localPosition = Vector3.zero;
        hero.transform.localEulerAngles = uiRoleData.localEulerAngles;
        hero.transform.localScale = Vector3.one;
        // Element 0 of equipInfos is treated as the weapon slot.
        currentWeapon = currentSelect.equipInfos[0];
        currentWeapon.regist("EQUIP_CHANGE", RefreshWeaponModel);
        RefreshWeaponModel(null);
    }

    void RefreshWeaponModel
 (object[] obj)
    {
        if (weapon != null)
        {
            UnityEngine.Object.Destroy(weapon.gameObject);
            weapon = null;
        }

        // The mount point is found by this fixed child path inside the hero prefab, so every hero
        // prefab needs that hierarchy.
        Transform weaponParent = hero.transform.Find("Bip001 Prop1/weaponParent");
        string res = "";
        // A skin currently in use for this weapon type overrides the item's own model; with no
        // used skin for the type, the item's config Res is loaded.
        WeaponSkinInfo weaponSkin = app.appData.weaponSkinData.GetUsedSkinByType(currentWeapon.itemInfo.config.WeaponType);
        if (weaponSkin != null)
        {
            res = weaponSkin.config.Res;
        }
        else
        {
            res = currentWeapon.itemInfo.config.Res;
        }
        // With no model to show, the method stops before touching the animator, so WeaponType and
        // the Victory trigger are only set when a weapon is mounted.
        if (string.IsNullOrEmpty(res) || res == "null")
        {
            return;
        }
        weapon = UnityEngine.Object.Instantiate(app.assetSystem.LoadGameObject(res)).transform;
        weapon.transform.SetParent(weaponParent);
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localEulerAngles = Vector3.zero;
        weapon.transform.localScale = Vector3.one;
        hero.SetInteger("WeaponType", (int)currentWeapon.itemInfo.config.WeaponType);
        hero.SetTrigger(MotionState.Victory.ToString());
        // Resets the preview rotation; the setter only raises ANGLE_CHANGE when the angle was not
        // already zero, and commit follows.
        uiRoleData.localEulerAngles = new Vector3(0, 0, 0);
        uiRoleData.commit();
    }


    void ChangeWeaponSkin(object[] obj)
    {
        if (weapon != null)
        {
            UnityEngine.Object.Destroy(weapon.gameObject);
            weapon = null;
        }

        Transform weaponParent = hero.transform.Find("Bip001 Prop1/weaponParent");
        // The path arrives as the first argument from UIRoleData.UpdateWeaponSkin; unlike
        // RefreshWeaponModel, this handler leaves the animator parameters unchanged.
        string res = (string)obj[0];
        weapon = UnityEngine.Object.Instantiate(app.assetSystem.LoadGameObject(res)).transform;
        weapon.transform.SetParent(weaponParent);
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localEulerAngles = Vector3.zero;
        weapon.transform.localScale = Vector3.one;
        uiRoleData.commit();
    }

    /// <summary>
    /// Editor context-menu helper: it selects role 102, switches off the first equipped weapon
    /// found, adds item 10056 as a new item, then commits item and user data so listeners refresh.
    /// </summary>
    [ContextMenu("testUser")]
    void testUser()
    {
        app.appData.userInfo.selectRoleId = 102;
        app.appData.itemData.items.Find(item => item.state && item.config.EquipType == EquipType.Weapon).state = false;
        ItemInfo newItem = ItemUtils.CreateItem(app, 10056, 1, 0, 0);
        SkillUtils.InitItemSkills(app, newItem);
        AttributeUtils.RefreshSingleAttribute(newItem);
        app.appData.itemData.AddItem(newItem);
        app.appData.itemData.WeapenChanged();
        app.appData.itemData.commit();
        app.appData.userInfo.commit();
    }

    [ContextMenu("testWeapen")]
    void testWeapen()
    {
        app.appData.itemData.items.Find(item => item.state && item.config.EquipType == EquipType.Weapon).state = false;
        ItemInfo newItem = ItemUtils.CreateItem(app, 10003, 1, 0, 0);
        SkillUtils.InitItemSkills(app, newItem);
        AttributeUtils.RefreshSingleAttribute(newItem);
        app.appData.itemData.AddItem(newItem);
        app.appData.itemData.WeapenChanged();
        app.appData.itemData.commit();
    }
}
