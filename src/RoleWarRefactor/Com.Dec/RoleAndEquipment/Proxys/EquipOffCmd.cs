/*
 * Unequips an item: Send clears the item's state, empties every role slot holding the same unique,
 * and starts item and role saves. It then signals an item change and resolves null.
 */
using RSG;

public class EquipOffCmd : MsgCmd
{
    public EquipOffCmd(GameApp _app): base(_app) { }
    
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
        itemData.state = false;
        itemData.commit();
        // Every role is scanned, so the item is detached from whichever role holds it.
        for(int i=0;i<app.appData.roles.Count;i++)
        {
            var equip = app.appData.roles[i].equipInfos.Find((e) => { return e.unique == itemData.unique; });
            if (equip != null)
            {
                // Both the unique key and the itemInfo reference are cleared, so the slot reads as
                // empty.
                equip.unique = null;
                equip.itemInfo = null;
                equip.commit();
            }
        }
        new SaveItemInfoCmd(app).Send();
        new SaveRoleInfoCmd(app).Send();
        
        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();
        result.Resolve(null);
        return result;
    }
}
