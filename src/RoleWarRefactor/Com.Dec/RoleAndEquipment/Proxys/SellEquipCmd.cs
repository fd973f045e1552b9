/*
 * Sells a list of items: each item is removed from itemData and its config Price is summed. The
 * sum is then added to the user's diamonds, with item and user saves started along the way. An
 * empty list adds 0 and still saves.
 */
using System.Collections.Generic;
using RSG;

public class SellEquipCmd : MsgCmd
{
    public SellEquipCmd(GameApp _app): base(_app) { }
    
    public override string GetMain()
    {
        return "";
    }

    public override void  Receive(params object[] args)
    {
        
    }

    public override IPromise<object> Send(params object[] args)
    {
        var itemData = args[0] as List<ItemInfo>;
        var result = new RSG.Promise<object>();
        int money = 0;
        for (int i = 0; i < itemData.Count; i++)
        {
            app.appData.itemData.RemoveItem(itemData[i]);
            // Prices of 10 and 25 add 35 diamonds.
            money += itemData[i].config.Price;
        }
        
        app.appData.itemData.commit();
        new SaveItemInfoCmd(app).Send();
        
        app.appData.userInfo.diamonds += money;
        app.appData.userInfo.commit();
        new SaveUserInfoCmd(app).Send();
        result.Resolve(null);
        return result;
    }
}
