/*
 * Restores the heroes from "role_info", or on first run builds one hero per non-Boss role config
 * in ID order and then saves both the bag and the heroes. Loaded heroes get their config back by
 * roleId and their equipment back by matching unique in the bag, so the bag must be loaded first.
 * Both paths call InitRoleSkills before RefreshAllAttribute. A new hero gets five empty slots and
 * a start weapon for its career; its status is 3 for the chosen hero, 2 when it has no unlock
 * condition and 0 otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 读取英雄("role_info"): 接回配置和身上的装备(按 unique 在背包里找), 重建技能和属性.
/// 第一次进游戏时按英雄表建全部英雄(Boss 除外): 出战英雄为 userInfo.roldId, 没有解锁条件的英雄直接拥有, 其余未解锁;
/// 每个英雄穿上本职业编号最小的武器(背包里没有就新建)
/// </summary>
public class GetRoleInfoCmd : MsgCmd
{
    public GetRoleInfoCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        string json = app.localStorageSystem.GetString("role_info");
        if (!string.IsNullOrEmpty(json))
        {
            app.appData.roles = JsonConvert.DeserializeObject<List<RoleInfo>>(json);
            for (int i = 0; i < app.appData.roles.Count; i++)
            {
                RoleInfo role = app.appData.roles[i];
                role.config = app.configData.roleConfig[role.roleId];
                for (int j = 0; j < role.equipInfos.Count; j++)
                {
                    EquipInfo equipInfo = role.equipInfos[j];
                    // A slot saved empty keeps a null itemInfo, and a unique that is missing from
                    // the bag also yields null from Find.
                    if (equipInfo.unique != null)
                    {
                        equipInfo.itemInfo = app.appData.itemData.items.Find(item => item.unique == equipInfo.unique);
                    }
                }
                SkillUtils.InitRoleSkills(app, role);
                AttributeUtils.RefreshAllAttribute(role);
            }
        }
        else
        {
            app.appData.roles = new List<RoleInfo>();
            foreach (RoleConfig config in app.configData.roleConfig.Values.OrderBy(c => c.ID))
            {
                //Boss 不是玩家的英雄
                if (config.Career == CareerType.Boss)
                {
                    continue;
                }
                RoleInfo role = new RoleInfo();
                role.roleId = config.ID;
                role.config = config;
                // roldId must already be set, so user info has to load before this.
                if (role.roleId == app.appData.userInfo.roldId)
                {
                    role.status = 3;
                }
                else
                {
                    role.status = config.UnlockCondition.Count == 0 ? 2 : 0;
                }
                // Five slots with pos 0 to 4; EquipInfo.GetTypeByPos casts pos straight to
                // EquipType.
                for (int pos = 0; pos < 5; pos++)
                {
                    EquipInfo equipInfo = new EquipInfo();
                    equipInfo.pos = pos;
                    role.equipInfos.Add(equipInfo);
                }
                SkillUtils.InitRoleSkills(app, role);
                // Two heroes of one career get the same weapon: the first call creates it and adds
                // it to the bag, and later calls find it there.
                ItemInfo weapon = GetStartWeapon(config.Career);
                if (weapon != null)
                {
                    role.AddEquip(EquipType.Weapon, weapon);
                }
                AttributeUtils.RefreshAllAttribute(role);
                role.commit();
                app.appData.roles.Add(role);
            }
            // The bag is saved here because GetStartWeapon may have added weapons to it.
            new SaveItemInfoCmd(app).Send();
            new SaveRoleInfoCmd(app).Send();
        }
        AppLog.Log("加载英雄数据");
        promise.Resolve(null);
        return promise;
    }

    /// <summary>
    /// 本职业的初始武器: 背包里已有的本职业武器, 没有则新建编号最小的本职业武器
    /// </summary>
    private ItemInfo GetStartWeapon(CareerType career)
    {
        // Any bag weapon of this career, worn or not, is reused before a new one is made.
        ItemInfo weapon = app.appData.itemData.GetEquipByTypeAndCareer(EquipType.Weapon, career).FirstOrDefault();
        if (weapon != null)
        {
            return weapon;
        }
        ItemConfig weaponConfig = app.configData.itemConfig.Values
            .Where(c => c.Type == ItemType.Equip && c.EquipType == EquipType.Weapon && ItemInfo.GetCareerByWeaponType(c.WeaponType) == career)
            .OrderBy(c => c.ID)
            .FirstOrDefault();
        if (weaponConfig == null)
        {
            return null;
        }
        // Count 1 and level 0; quality 0 makes CreateItem take the config quality.
        weapon = ItemUtils.CreateItem(app, weaponConfig.ID, 1, 0, 0);
        SkillUtils.InitItemSkills(app, weapon);
        AttributeUtils.RefreshSingleAttribute(weapon);
        app.appData.itemData.AddItem(weapon);
        return weapon;
    }
}
