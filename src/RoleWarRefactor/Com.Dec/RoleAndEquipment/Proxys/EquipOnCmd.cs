/*
 * Equips an item onto the role whose roleId is args[1]. AddEquip places the item in the slot for
 * its EquipType and returns the item it displaced, which is then marked unequipped. Item and role
 * saves follow, then an item change signal and a null resolve.
 */
using RSG;

public class EquipOnCmd : MsgCmd
{
    public EquipOnCmd(GameApp _app): base(_app) { }
    
    public override string GetMain()
    {
        return "";
    }

    public override void  Receive(params object[] args)
    {
        
    }

    public override IPromise<object> Send(params object[] args)
    {
        var result = new RSG.Promise<object>();
        var itemData = args[0] as ItemInfo;
        // Only non-weapons have state set to true, so a weapon's flag is left as it was.
        if (itemData.config.EquipType != EquipType.Weapon)
        {
            itemData.state = true;
        }

        itemData.commit();
        // args[1] is unboxed to int, so the caller must pass an int role ID.
        var oldEquip = app.appData.roles.Find(r => r.roleId == (int)args[1])
            .AddEquip(itemData.config.EquipType, itemData);
        if (oldEquip!=null)
        {
            oldEquip.state = false;
            oldEquip.commit();
        }
        new SaveItemInfoCmd(app).Send();
        new SaveRoleInfoCmd(app).Send();
        
        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();
        result.Resolve(null);
        return result;
    }
}
