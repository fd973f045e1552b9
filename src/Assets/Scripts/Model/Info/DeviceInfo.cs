/// <summary>
/// A plain data holder with a single public string field.
/// </summary>
public class DeviceInfo
{
    public string device;
}
