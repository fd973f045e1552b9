/*
 * Loads task progress into app.appData.taskData. Saved JSON under "task_info" is deserialized, and
 * each TaskInfo is re-linked to its config by Id. With nothing saved, it builds one fresh task per
 * config and saves them at once. Send resolves immediately with null, so callers read the result
 * from appData.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;
using Newtonsoft.Json;

public class GetTaskDataCmd : MsgCmd
{
    public GetTaskDataCmd(GameApp _app) : base(_app) { }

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
        string json = app.localStorageSystem.GetString("task_info");
        if (!string.IsNullOrEmpty(json))
        {
            app.appData.taskData = JsonConvert.DeserializeObject<TaskData>(json);
            for (int i = 0; i < app.appData.taskData.taskInfos.Count; i++)
            {
                TaskInfo taskInfo = app.appData.taskData.taskInfos[i];
                // Each saved Id must exist in taskConfigs, because it is looked up by index.
                taskInfo.config = app.configData.taskConfigs[taskInfo.Id];
            }
        }
        else
        {
            app.appData.taskData = new TaskData();
            foreach (TaskConfig taskConfig in app.configData.taskConfigs.Values)
            {
                TaskInfo taskInfo = new TaskInfo();
                taskInfo.Id = taskConfig.ID;
                taskInfo.config = taskConfig;
                taskInfo.state = (int)TaskState.Normal;
                // One zeroed progress slot per condition keeps progress index-aligned with
                // Conditions.
                taskInfo.progress = new List<int>();
                for (int i = 0; i < taskConfig.Conditions.Count; i++)
                {
                    taskInfo.progress.Add(0);
                }

                taskInfo.vedioCount = 0;
                taskInfo.commit();
                app.appData.taskData.taskInfos.Add(taskInfo);
            }
            new SaveTaskDataCmd(app).Send();
        }

        AppLog.Log("加载任务数据");
        app.cpsSystem.EventRequest("2013", "1");
        promise.Resolve(null);
        return promise;
    }
}
