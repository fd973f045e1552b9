/*
 * Turns a skill's configured action list into movement and model actions queued on the caster.
 * Actions and ActionValues are read as parallel lists, so entry i of one pairs with entry i of the
 * other, and only the first value of each entry is used. Each action created here runs for the
 * skill's CastTime. CastOrder.execute calls it once per cast.
 */
using System.Collections.Generic;
using XLua;

public class SkillAction
{
    public static void CreateActions(SkillInfo skill, BattleEntity source)
    {
        // ActionValues needs at least as many entries as Actions, and each entry used here needs
        // at least one value, or the indexing throws.
        int count = skill.skillConfig.Actions.Count;
        for (int i = 0; i < count; i++)
        {
            ActionType action = skill.skillConfig.Actions[i];
            List<float> values = skill.skillConfig.ActionValues[i];
            // Action types not listed in the switch are skipped with no action queued.
            switch (action)
            {
                case ActionType.HeroModolRotationAction:
                    HeroModelRotationAction heroModelRotationAction = new HeroModelRotationAction(source, values[0], ModolRotaType.y);
                    heroModelRotationAction.duration = skill.skillConfig.CastTime;
                    source.AddAction(heroModelRotationAction);
                    break;
                case ActionType.HeroJumpAction:
                    HeroJumpAction heroJumpAction = new HeroJumpAction(source, values[0]);
                    heroJumpAction.duration = skill.skillConfig.CastTime;
                    source.AddAction(heroJumpAction);
                    break;
                // Both compel-move kinds push along the caster's current forward, normalized, with
                // values[0] as the third argument; they differ only in canInterrupt.
                case ActionType.HeroCompelMoveAction:
                    MoveComponent moveComponent = source.GetComponent<MoveComponent>();
                    HeroCompelMoveAction heroCompelMoveAction = new HeroCompelMoveAction(source, moveComponent.forward.normalized, values[0]);
                    heroCompelMoveAction.canInterrupt = true;
                    heroCompelMoveAction.duration = skill.skillConfig.CastTime;
                    source.AddAction(heroCompelMoveAction);
                    break;
                // The roll kind reuses the rotation action on the x axis instead of the y axis.
                case ActionType.HeroModolRollAction:
                    HeroModelRotationAction heroModelRollAction = new HeroModelRotationAction(source, values[0], ModolRotaType.x);
                    heroModelRollAction.duration = skill.skillConfig.CastTime;
                    source.AddAction(heroModelRollAction);
                    break;
                case ActionType.HeroCompelMoveActionNotInterrupt:
                    MoveComponent sourceMoveComponent = source.GetComponent<MoveComponent>();
                    HeroCompelMoveAction heroCompelMoveActionNotInterrupt = new HeroCompelMoveAction(source, sourceMoveComponent.forward.normalized, values[0]);
                    heroCompelMoveActionNotInterrupt.canInterrupt = false;
                    heroCompelMoveActionNotInterrupt.duration = skill.skillConfig.CastTime;
                    source.AddAction(heroCompelMoveActionNotInterrupt);
                    break;
            }
        }
    }
}
