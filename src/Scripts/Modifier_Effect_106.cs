/// <summary>
/// Grants stun immunity by adding one to immuneStun on a BattleEntity target's RoleStatusComponent.
/// The increment happens when the skill runs and when the buff is applied. RemoveBuff subtracts
/// one, and commit follows every change.
/// </summary>
public class Modifier_Effect_106 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        if(target is BattleEntity)
        {
            var status = target.GetComponent<RoleStatusComponent>();
            // The counter reaches 0 again only after every increment is matched by a decrement, so
            // effects can overlap.
            status.immuneStun = status.immuneStun + 1;
            status.commit();
        }
    }
    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        if(target is BattleEntity)
        {
            var status = target.GetComponent<RoleStatusComponent>();
            status.immuneStun = status.immuneStun + 1;
            status.commit();
        }
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        // The decrement runs without the ValidTarget or BattleEntity checks used when the counter
        // is raised.
        var status = target.GetComponent<RoleStatusComponent>();
        status.immuneStun = status.immuneStun - 1;
        status.commit();
    }
}
