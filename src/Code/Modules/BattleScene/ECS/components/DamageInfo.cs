/// <summary>
/// 一次伤害/治疗: value 是血量变化(伤害为负, 治疗为正)
/// </summary>
public class DamageInfo
{
    public BaseEntity source;
    public BaseEntity target;
    public SkillInfo skill;
    public float value;
    public DamageType damageType;
}
