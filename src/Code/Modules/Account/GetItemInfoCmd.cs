/*
 * Loads the bag from local storage under "item_info", or starts an empty one when nothing is
 * stored. Each loaded item gets its config back by ID, and equipment also has its skills and
 * attributes rebuilt.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 读取背包("item_info"): 按 ID 接回配置, 装备重建技能和属性
/// </summary>
public class GetItemInfoCmd : MsgCmd
{
    public GetItemInfoCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        string json = app.localStorageSystem.GetString("item_info");
        if (!string.IsNullOrEmpty(json))
        {
            // Replaces the ItemData instance outright instead of filling the existing one.
            app.appData.itemData = JsonConvert.DeserializeObject<ItemData>(json);
            for (int i = 0; i < app.appData.itemData.items.Count; i++)
            {
                ItemInfo itemInfo = app.appData.itemData.items[i];
                itemInfo.config = app.configData.itemConfig[itemInfo.ID];
                if (itemInfo.config.Type == ItemType.Equip)
                {
                    SkillUtils.InitItemSkills(app, itemInfo);
                    AttributeUtils.RefreshSingleAttribute(itemInfo);
                }
            }
        }
        else
        {
            // With nothing stored, a fresh empty bag takes the old one's place.
            app.appData.itemData = new ItemData();
        }
        AppLog.Log("加载背包数据");
        promise.Resolve(null);
        return promise;
    }
}
