/*
 * Switches the active hero: the current role (found by userInfo.roldId) gets status 2 and the
 * given RoleInfo gets status 3. roldId then points at the new role. All three objects are
 * committed, role and user saves start without waiting, and the promise resolves null.
 */
using RSG;

public class ChangeUseHeroCmd : MsgCmd
{
    public ChangeUseHeroCmd(GameApp _app): base(_app) { }
    
    public override string GetMain()
    {
        return "";
    }

    public override void  Receive(params object[] args)
    {
        
    }

    public override IPromise<object> Send(params object[] args)
    {
        var roleInfo = args[0] as RoleInfo;
        var result = new RSG.Promise<object>();
        var oldHeroInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        oldHeroInfo.status = 2;
        oldHeroInfo.commit();
        roleInfo.status = 3;
        roleInfo.commit();
        app.appData.userInfo.roldId = roleInfo.roleId;
        app.appData.userInfo.commit();
        new SaveRoleInfoCmd(app).Send();
        new SaveUserInfoCmd(app).Send();
        result.Resolve(null);
        return result;
    }
}
