// Stand-in for the native platform SDK: this is not a real device, so the calls are written to the log.

public class PlatformSystem
{
    public bool realDevice = false;

    public PlatformInfo platformInfo;

    // The text last put on the clipboard.
    public string clipboardData;

    public PlatformSystem()
    {
        platformInfo = PlatformInfo.Create(Config.channelPlatform);
    }

    public void NativeCall(string method, params object[] args)
    {
        AppLog.Log("native call " + method + "(" + string.Join(", ", args) + ")");
    }

    public T NativeCall<T>(string method, params object[] args)
    {
        NativeCall(method, args);
        return default(T);
    }

    public void reportEvent(string eventName)
    {
        AppLog.Log("native report event " + eventName);
    }

    public void OpenPrivacy()
    {
        AppLog.Log("native open privacy " + platformInfo.PrivacyURL);
    }

    public void OpenLeisureArea()
    {
        AppLog.Log("native open leisure area");
    }

    public void SetClipboardData(string text)
    {
        clipboardData = text;
        AppLog.Log("native clipboard " + text);
    }

    public void SetDevice(string device)
    {
        AppLog.Log("native set device " + device);
    }

    // No notch off a real device.
    public void UpdateNotchHeight()
    {
        Config.NotchHeight = 0;
    }
}
