/*
 * Loads the player record from "user_info" or, when none is stored, creates and saves a new one.
 * The session token held before the call is carried over in both cases, because the loaded or new
 * UserInfo replaces the old object.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 读取玩家信息("user_info"); 第一次进游戏时建一个新玩家: 1级, 1段, 1000 金币, 100 钻石, 用编号最小的英雄(Boss 除外)
/// </summary>
public class GetUserInfoCmd : MsgCmd
{
    public GetUserInfoCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        string token = app.appData.userInfo.token;
        string json = app.localStorageSystem.GetString("user_info");
        if (!string.IsNullOrEmpty(json))
        {
            app.appData.userInfo = JsonConvert.DeserializeObject<UserInfo>(json);
        }
        else
        {
            UserInfo userInfo = new UserInfo();
            userInfo.coin = "1000";
            userInfo.diamonds = 100;
            userInfo.level = 1;
            userInfo.exp = 0;
            userInfo.Dan = 1;
            userInfo.maxDan = 1;
            userInfo.nick = RandomString.GetRandomName();
            // Enumerable.Min throws if every role config is a Boss; GetRoleInfoCmd later compares
            // each hero against this id to pick the active hero.
            userInfo.roldId = app.configData.roleConfig.Values.Where(c => c.Career != CareerType.Boss).Min(c => c.ID);
            userInfo.selectRoleId = userInfo.roldId;
            // Stored as local-clock DateTime ticks.
            userInfo.registTime = DateTime.Now.Ticks;
            //没有离线收益
            userInfo.lastOfflineTime = DateTime.Now.Ticks;
            app.appData.userInfo = userInfo;
            new SaveUserInfoCmd(app).Send();
        }
        app.appData.userInfo.token = token;
        AppLog.Log("加载玩家数据");
        promise.Resolve(null);
        return promise;
    }
}
