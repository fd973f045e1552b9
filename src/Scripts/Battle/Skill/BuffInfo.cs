using System;
using System.Collections.Generic;

/// <summary>
/// 挂在目标身上的一个buff: 配置, 它的效果, 来源技能, 剩余时间与触发间隔
/// </summary>
[Serializable]
public class BuffInfo : IData
{
    public BuffConfig config;
    public List<EffectConfig> effectConfig = new List<EffectConfig>();
    public SkillInfo skill;
    public BaseEntity source;
    public BaseEntity target;
    //剩余时间
    public float time;
    //距下次触发的时间(ExecuteTime.TIME)
    public float interval;
}
