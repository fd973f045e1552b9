/*
 * Keeps the app it is given and creates an empty DeviceInfo at construction, exposing it through a
 * read-only property; nothing here fills in its device field.
 */
using UnityEngine;

public class DeviceSystem
{
    private BaseApp app;
    private DeviceInfo _deviceInfo;

    public DeviceInfo deviceInfo
    {
        get
        {
            return _deviceInfo;
        }
    }

    public DeviceSystem(BaseApp app)
    {
        this.app = app;

        _deviceInfo = new DeviceInfo();
    }
}
