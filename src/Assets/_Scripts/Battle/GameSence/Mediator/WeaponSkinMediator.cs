/*
 * Hosts the weapon skin panel with one toggle per weapon type. DoInit builds a fixed pool of cards
 * sized to the longest skin list plus one, to fit the extra default entry. DoStart switches on the
 * toggle for defaultWeaponType. Its listener sets weaponType, which hands each card its skin or
 * null. Red dots mark the types for which HasNewSkin returns true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponSkinMediator : BaseMediator
{
    [SerializeField]
    private Button BtnClose;
    [SerializeField]
    private Toggle toggle1;
    [SerializeField]
    private Toggle toggle2;
    [SerializeField]
    private Toggle toggle3;
    [SerializeField]
    private GameObject red1;
    [SerializeField]
    private GameObject red2;
    [SerializeField]
    private GameObject red3;
    [SerializeField]
    private Transform contain;
    [SerializeField]
    private GameObject itemPrefab;
    private WeaponSkinSystemData skinSystemData;
    /// <summary>
    /// One pool of cards is reused for every type; cards are never added after DoInit.
    /// </summary>
    private List<WeaponSkinItemMediator> mediators = new List<WeaponSkinItemMediator>();
    /// <summary>
    /// The type currently shown. The weaponType setter does nothing when asked to show this same
    /// type again.
    /// </summary>
    private WeaponType selected;

    public override RSG.IPromise DoInit()
    {
        skinSystemData = systemData as WeaponSkinSystemData;
        // Only the switch-on transition sets the type.
        toggle1.onValueChanged.AddListener((bool v) =>
        {
            if (v)
            {
                weaponType = WeaponType.Sword;
            }
        });
        toggle2.onValueChanged.AddListener((bool v) =>
        {
            if (v)
            {
                weaponType = WeaponType.Arch;
            }
        });
        toggle3.onValueChanged.AddListener((bool v) =>
        {
            if (v)
            {
                weaponType = WeaponType.Wand;
            }
        });
        app.touchSystem.Regist(BtnClose, OnBtnCloseClick);

        int maxLen = 0;
        foreach (var item in app.appData.weaponSkinData.weaponSkins)
        {
            if (item.Value.Count > maxLen)
            {
                maxLen = item.Value.Count;
            }
        }
        // Unparents any existing children before the pool is built.
        contain.DetachChildren();
        // One extra card makes room for the default entry, so a longest list of 5 gives 6 cards.
        for (int i = 0; i < maxLen + 1; i++)
        {
            GameObject item = GameObject.Instantiate(itemPrefab);
            item.transform.SetParent(contain);
            WeaponSkinItemMediator itemMediator = item.GetComponent<WeaponSkinItemMediator>();
            system.AddMediator(itemMediator);
            mediators.Add(itemMediator);
        }
        return base.DoInit();
    }
    private WeaponType weaponType
    {
        set
        {
            if (selected == value)
            {
                return;
            }
            selected = value;
            List<WeaponSkinInfo> skins = new List<WeaponSkinInfo>();
            // defaultSkin is cleared on each switch and rebuilt only for the role's own weapon
            // type. Its state is 2 when no skin of that type is in use, otherwise 1.
            skinSystemData.defaultSkin = null;
            if (selected == skinSystemData.defaultWeaponType)
            {
                skinSystemData.defaultSkin = new WeaponSkinInfo();
                skinSystemData.defaultSkin.state = app.appData.weaponSkinData.GetUsedSkinByType(selected) == null ? 2 : 1;
                skinSystemData.defaultSkin.commit();
                skins.Add(skinSystemData.defaultSkin);
            }
            // The type's list from weaponSkinData must exist, since it is read by key without a
            // check.
            skins.AddRange(app.appData.weaponSkinData.weaponSkins[selected]);
            for (int i = 0; i < mediators.Count; i++)
            {
                // Cards past the end of the list get null and hide themselves.
                mediators[i].data = skins.Count > i ? skins[i] : null;
            }
        }
    }
    public override RSG.IPromise DoStart()
    {
        // Setting isOn fires that toggle's listener, which fills the cards.
        switch (skinSystemData.defaultWeaponType)
        {
            case WeaponType.Sword:
                toggle1.isOn = true;
                break;
            case WeaponType.Arch:
                toggle2.isOn = true;
                break;
            case WeaponType.Wand:
                toggle3.isOn = true;
                break;
        }

        red1.gameObject.SetActive(app.appData.weaponSkinData.HasNewSkin(WeaponType.Sword, app.appData.itemData));
        red2.gameObject.SetActive(app.appData.weaponSkinData.HasNewSkin(WeaponType.Arch, app.appData.itemData));
        red3.gameObject.SetActive(app.appData.weaponSkinData.HasNewSkin(WeaponType.Wand, app.appData.itemData));

        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        GameObject.Destroy(gameObject);
        GameObject.Destroy(itemPrefab);
        return base.DoStop();
    }

    private void OnBtnCloseClick()
    {
        stage.RemoveBean(system);
    }
}
