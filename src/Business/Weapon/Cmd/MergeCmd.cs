/*
 * Merges the item in slot args[0] into slot args[1]. The source is emptied, and the target item
 * moves to the next PropId along with its config. MergeLevel and UnlockId are raised from the new
 * ID. A first-time weapon is added to the inventory and equipped on every role of the matching
 * career, then the daily task counters and the board are saved.
 */
using RSG;
using System.Numerics;

public class MergeCmd : MsgCmd
{
    public MergeCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        SlotInfo from = app.appData.mergeData.slots[(int)args[0]];
        SlotInfo target = app.appData.mergeData.slots[(int)args[1]];
        from.propItemInfo = null;


        //升级装备
        from.commit();
        // An upgrade is PropId + 1, so consecutive levels need consecutive config IDs.
        target.propItemInfo.PropId++;
        target.propItemInfo.config = app.configData.itemConfig[target.propItemInfo.PropId];
        target.propItemInfo = target.propItemInfo;
        target.time = 0;
        target.commit();
        // Example: merging two 10004 items gives 10005, and MergeLevel becomes 5 if it was lower.
        // With UnlockId 10001, the test 10005 > 10004 passes, so UnlockId becomes 10002, keeping
        // it at most three below the highest ID.
        if (target.propItemInfo.PropId - 10000 > app.appData.mergeData.MergeLevel)
        {
            app.appData.mergeData.MergeLevel = target.propItemInfo.PropId - 10000;
            app.appData.mergeData.commit();
        }
        if (target.propItemInfo.PropId > app.appData.mergeData.UnlockId + 3)
        {
            app.appData.mergeData.UnlockId = target.propItemInfo.PropId - 3; ;
            app.appData.mergeData.commit();
        }

        ItemInfo itemInfo = app.appData.itemData.items.Find(item => item.config.ID == target.propItemInfo.PropId);//装备
        if (itemInfo == null)//为空新增
        {
            itemInfo = ItemUtils.CreateItem(app, target.propItemInfo.PropId, 1, 0, 0);
            SkillUtils.InitItemSkills(app, itemInfo);
            AttributeUtils.RefreshSingleAttribute(itemInfo);
            app.appData.itemData.AddItem(itemInfo);
            app.appData.itemData.commit();
            CareerType careerType = default(CareerType);
            WeaponType weaponType = itemInfo.config.WeaponType;
            // Other weapon types leave careerType at the enum default, and roles whose Career
            // equals that default receive the item.
            switch (weaponType)
            {
                case WeaponType.Sword:
                case WeaponType.Axe:
                case WeaponType.Dagger:
                    careerType = CareerType.Warrior;
                    break;
                case WeaponType.Arch:
                    careerType = CareerType.Archer;
                    break;
                case WeaponType.Wand:
                    careerType = CareerType.Wizard;
                    break;

            }
            for (int i = 0; i < app.appData.roles.Count; i++)
            {
                RoleInfo roleInfo = app.appData.roles[i];
                if (roleInfo.config.Career == careerType)
                {
                    new EquipOnCmd(app).Send(itemInfo, roleInfo.roleId);
                }
            }
            // Daily_New_Merge counts only first-time items, while Daily_Merge_Count below counts
            // every merge.
            new UpdateTaskCmd(app).Send(TaskConditionType.Daily_New_Merge, 0, 1);
            new SaveItemInfoCmd(app).Send();
        }
        new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Merge_Count, 0, 1);
        new SaveMergeCmd(app).Send();
        promise.Resolve(null);
        return promise;
    }
}
