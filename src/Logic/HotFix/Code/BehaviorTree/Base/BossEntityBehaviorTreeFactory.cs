/*
 * Builds and hands out the boss behavior tree and defines two related preconditions.
 * GetBehaviorTree returns a tree stored for the CareerType if there is one. Otherwise it builds a
 * fresh tree for CareerType.Boss, and returns null for any other type. The tree is a prioritized
 * selector whose precondition-gated branches are added in order: game over, death, waiting, skills
 * 4 down to 1, and finally patrol.
 */
using System.Collections.Generic;
namespace Game
{
    /// <summary>
    /// 行为树加载器
    /// </summary>
    public  class BossEntityBehaviorTreeFactory
    {
        /// <summary>
        /// The cache is static, so any tree stored in it is shared by every caller that passes the
        /// same career type.
        /// </summary>
        private static Dictionary<CareerType, BTAction> _bevTrees = new Dictionary<CareerType, BTAction>();
        /// <summary>
        /// 加载表述
        /// </summary>
        /// <param name="careerType">AI类型</param>
        /// <returns></returns>
        public static BTAction GetBehaviorTree(CareerType careerType)
        {
            BTAction oBTAction;
            // On a miss, TryGetValue leaves oBTAction null, and the following check relies on
            // that.
            _bevTrees.TryGetValue(careerType, out oBTAction);
            if (oBTAction != null)
            {
                return oBTAction;
            }
            if (careerType == CareerType.Boss)
            {
                oBTAction = GetBossBehavior();
            }
            return oBTAction;
        }
        private static BTAction GetBossBehavior()
        {
            // Branches are added in priority order. Each skill branch needs SearchCD plus either a
            // fresh cast (not attacking and the skill usable) or a continuation (attacking and the
            // current order being that skill), so an attack in progress keeps its own branch.
            // Skill 1 has no open check. Patrol, gated by BTPreconditionNone, comes last as the
            // fallback.
            BTPrioritizedSelector oRoot = new BTPrioritizedSelector("根");
            //游戏结束
            oRoot.AddChild(new BTActionSequence("游戏结束").SetPrecondition(new CON_GameOver()).AddChild(new NOD_Empty("游戏结束")));
            //死亡
            oRoot.AddChild(new BTActionSequence("死亡").SetPrecondition(new CON_Death()).AddChild(new NOD_Death("死亡动作")));
            //等待
            oRoot.AddChild(new BTActionSequence("停留").SetPrecondition(new CON_Wait()).AddChild(new NOD_Empty("停留")));
            //技能4追击
            oRoot.AddChild(new BTActionSequence("技能4追击").SetPrecondition(new BTPreconditionAND().AddChild(new CON_Open_Skill_4()).AddChild(new CON_SearchCD()).AddChild(new BTPreconditionOR().
                AddChild(new BTPreconditionAND().AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking())).AddChild(new CON_Skill_4_CanUse())).
                AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking()).AddChild(new CON_Skill_4_IsUsing()))
                )).AddChild(new NOD_Skill_4_Chase("技能4追击动作")));

            //技能3追击
            oRoot.AddChild(new BTActionSequence("技能3追击").SetPrecondition(new BTPreconditionAND().AddChild(new CON_Open_Skill_3()).AddChild(new CON_SearchCD()).AddChild(new BTPreconditionOR().
                AddChild(new BTPreconditionAND().AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking())).AddChild(new CON_Skill_3_CanUse())).
                AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking()).AddChild(new CON_Skill_3_IsUsing()))
                )).AddChild(new NOD_Skill_3_Chase("技能3追击动作")));

            //技能2追击
            oRoot.AddChild(new BTActionSequence("技能2追击").SetPrecondition(new BTPreconditionAND().AddChild(new CON_Open_Skill_2()).AddChild(new CON_SearchCD()).AddChild(new BTPreconditionOR().
                AddChild(new BTPreconditionAND().AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking())).AddChild(new CON_Skill_2_CanUse())).
                AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking()).AddChild(new CON_Skill_2_IsUsing()))
                )).AddChild(new NOD_Skill_2_Chase("技能2追击动作")));

            //技能1追击  普通攻击
            oRoot.AddChild(new BTActionSequence("技能1追击").SetPrecondition(new BTPreconditionAND().AddChild(new CON_SearchCD()).AddChild(new BTPreconditionOR().
                AddChild(new BTPreconditionAND().AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking())).AddChild(new CON_Skill_1_CanUse())).
                AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking()).AddChild(new CON_Skill_1_IsUsing()))
                )).AddChild(new NOD_Skill_1_Chase("技能1追击动作"))); 
            //巡逻
            oRoot.AddChild(new BTActionSequence("巡逻").SetPrecondition(new BTPreconditionNone()).AddChild(new NOD_Boss_Patrol("巡逻动作动作")));
            // The tree built here is returned to the caller and is not placed in _bevTrees by this
            // method.
            return oRoot;
        }
        
    }
    /// <summary>
    /// 当前分支的条件
    /// </summary>
    public class CON_Boss_Is_ALive : BTPrecondition
    {
        /// <summary>
        /// Reads the boss's IsAlive through battleData.bossInfo, so a boss must be set whenever
        /// this precondition is evaluated.
        /// </summary>
        public override bool IsTrue(BTWorkData wData)
        {
            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();

            return tWData.battleData.bossInfo.GetComponent<CurrentAttributeComponent>().IsAlive;
        }
    }
    public class CON_InSkillRange : BTPrecondition
    {
        /// <summary>
        /// Uses the same warnComponent.isInSkillRange test as NOD_Move_To_Boss, which ends its
        /// approach when the entity stands in a warned area.
        /// </summary>
        public override bool IsTrue(BTWorkData wData)
        {
            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
            return tWData.battleData.warnComponent.isInSkillRange(moveComponent);
        }
    }
}
