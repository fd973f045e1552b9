/*
 * Effect that stays on a role and can end early. SetMoveComponent snaps it to the entity's
 * position on every pos-change. A true isDead-change or a skill-interrupt zeroes the base timer,
 * so the base Update releases it on the next frame while its duration is running. Clear, called
 * after that release, unsubscribes from each source that was set.
 */
using UnityEngine;

public class FollowFxItemMediator : FxItemMediator
{
    MoveComponent moveComponent;
    RoleStatusComponent roleStatusComponent;
    SkillInfo skill;

    public BuffInfo buff;

    /// <summary> 给粒子添加触发 </summary>
    public void SetMoveComponent(MoveComponent moveComponent) {
        this.moveComponent = moveComponent;
        moveComponent.regist("pos-change", ChangePosition);
    }

    public void SetRoleStatusComponent(RoleStatusComponent roleStatusComponent)
    {
        this.roleStatusComponent = roleStatusComponent;
        roleStatusComponent.regist("isDead-change", isDead);
    }

    internal void SetSkill(SkillInfo skill)
    {
        this.skill = skill;
        skill.regist("skill-interrupt", timeOver);
    }

    protected override void Clear()
    {
        if (moveComponent != null) {
            moveComponent.unregist("pos-change", ChangePosition);
            moveComponent = null;
        }
        if (roleStatusComponent != null) {
            roleStatusComponent.unregist("isDead-change", isDead);
            roleStatusComponent = null;
        }
        if (skill != null) {
            skill.unregist("skill-interrupt", timeOver);
            skill = null;
        }
        base.Clear();
    }

    private void ChangePosition(object[] obj) {
        this.transform.position = moveComponent.pos;
    }

    private void isDead(object[] obj)
    {
        // Only a change to dead ends the effect; obj[0] must be a boxed bool.
        if ((bool)obj[0])
            timeOver(obj);
    }
    private void timeOver(object[] obj)
    {
        timer = 0f;
    }

}
