using System;

/// <summary>
/// 一项浮点属性: 角色 + 装备 + 技能 + buff 四部分相加;
/// type 1 为数值, type 2 为百分比(各部分按百分点存, value 返回小数, 如暴伤 200 -> 2)
/// </summary>
[Serializable]
public class BaseFloatAttribute : IData
{
    public string name;
    public int icon;
    public int type;
    public bool show;

    public float roleValue;
    public float equipValue;
    public float skillValue;
    public float buffValue;

    public BaseFloatAttribute(string name, int icon, int type, bool show)
    {
        this.name = name;
        this.icon = icon;
        this.type = type;
        this.show = show;
    }

    public float value
    {
        get
        {
            float sum = roleValue + equipValue + skillValue + buffValue;
            return type == 2 ? sum / 100f : sum;
        }
    }
}
