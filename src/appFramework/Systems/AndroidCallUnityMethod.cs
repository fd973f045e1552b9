/*
 * Entry points for messages from the Android side. getAdstate expects state_adtype, so 1_4 becomes
 * SetAdState(1, 4), and postevent forwards its string with the value 1.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RSG;

public class AndroidCallUnityMethod : MonoBehaviour
{
    public BaseApp app;

    public void bindWXSuccess(string json)
    {
        JObject jo = JObject.Parse(json);
    }

    public void getAdstate(string state)
    {
        var s = state.Split('_');
        app.adSystem.SetAdState(int.Parse(s[0]), int.Parse(s[1]));
    }

    public void postevent(string str)
    {
        app.cpsSystem.EventRequest(str,"1");
    }
}
