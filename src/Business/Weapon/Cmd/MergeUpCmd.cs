/*
 * Finishes a merge whose result already sits in the SlotInfo passed as args[0]. MergeLevel and
 * UnlockId are raised as in MergeCmd, the item is registered in the inventory if it is new, and
 * the result is written into the board slot at target.index. When args[1] is true, a copy of the
 * same item is also placed in the first empty slot, if there is one. The daily merge counter is
 * then updated and the board saved.
 */
using RSG;
using System.Numerics;

public class MergeUpCmd : MsgCmd
{
    public MergeUpCmd(GameApp _app) : base(_app)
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
        SlotInfo target = args[0] as SlotInfo;
        bool isAutoMergeGen = (bool)args[1];
        // Unlike MergeCmd, this does not increment PropId; the target's PropId is used as it is.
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
        AddWeapons(target);

        //生成合成装备
        app.appData.mergeData.slots[target.index].propItemInfo = target.propItemInfo;
        app.appData.mergeData.slots[target.index].time = 0;

        app.appData.mergeData.slots[target.index].commit();

        new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Merge_Count, 0, 1);
        if (isAutoMergeGen)
        {
            //生成新的装备
            SlotInfo emptySlot = app.appData.mergeData.GetEmptySlot();
            if (emptySlot != null)
            {
                //生成装备
                PropItemInfo prop = new PropItemInfo(ItemType.Equip, target.propItemInfo.PropId, 1);
                prop.config = app.configData.itemConfig[target.propItemInfo.PropId];
                emptySlot.propItemInfo = prop;
                emptySlot.time = 0;
                emptySlot.commit();
                AddWeapons(emptySlot);
            }
        }

        new SaveMergeCmd(app).Send();

        promise.Resolve(null);
        return promise;
    }
    /// <summary>
    /// 增加武器
    /// </summary>
    /// <param name="slotInfo"></param>
    void AddWeapons(SlotInfo slotInfo)
    {
        // Acts only on an ID that is not yet owned. It creates the inventory item and equips it on
        // every role whose career matches the weapon type: Sword, Axe and Dagger go to Warrior,
        // Arch to Archer, Wand to Wizard, and other types to the enum default. It then counts a
        // Daily_New_Merge task.
        ItemInfo itemInfo = app.appData.itemData.GetWeaponById(slotInfo.propItemInfo.PropId);//装备
        if (itemInfo == null)//为空新增
        {
            itemInfo = ItemUtils.CreateItem(app, slotInfo.propItemInfo.PropId, 1, 0, 0);
            SkillUtils.InitItemSkills(app, itemInfo);
            AttributeUtils.RefreshSingleAttribute(itemInfo);
            app.appData.itemData.AddItem(itemInfo);
            app.appData.itemData.commit();
            CareerType careerType = default(CareerType);
            WeaponType weaponType = itemInfo.config.WeaponType;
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
            new SaveItemInfoCmd(app).Send();
            new UpdateTaskCmd(app).Send(TaskConditionType.Daily_New_Merge, 0, 1);
        }
    }
}
