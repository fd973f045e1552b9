/*
 * Writes all of appData.taskData as JSON under "task_info", the key GetTaskDataCmd reads, and
 * resolves at once with null.
 */
using Newtonsoft.Json;
using RSG;

public class SaveTaskDataCmd : MsgCmd
{
    public SaveTaskDataCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        var promise = new Promise<object>();
        app.localStorageSystem.SetString("task_info", JsonConvert.SerializeObject(app.appData.taskData));
        AppLog.Log("保存任务数据");
        promise.Resolve(null);
        return promise;
    }
}
