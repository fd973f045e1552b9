using System;

/// <summary>
/// Field names are lowercase, unlike the other rows, so the data keys have to match them exactly.
/// </summary>
[Serializable]
public class WeaponPathConfig
{
    //武器路径配置
    public int id;

    //描述
    public string des;

    //路径
    public string url;

    //子弹路径
    public string bulletUrl;
}
