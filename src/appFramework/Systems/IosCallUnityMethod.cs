/*
 * Entry points for messages from iOS. getAdstate passes the parsed state with ad type 0, so the
 * type-4 counters never run from here. GetDevice stores the device and resolves promise, which
 * must be set beforehand.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RSG;

public class IosCallUnityMethod : MonoBehaviour
{
    public BaseApp app;
    public Promise<object> promise;

    public void bindWXSuccess(string json)
    {
        JObject jo = JObject.Parse(json);
    }

    public void getAdstate(string state)
    {
        AppLog.Log("ios state" + state);
        app.adSystem.SetAdState(int.Parse(state), 0);
    }

    public void GetDevice(string device)
    {
        app.deviceSystem.deviceInfo.device = device;
        app.platformSystem.SetDevice(device);
        promise.Resolve("1");
    }
}
