/*
 * Builds the behavior trees for mate entities, one per CareerType, using the same
 * lookup-then-build entry as AIEntityBehaviorTreeFactory but with a separate static cache. Each
 * tree is a BTPrioritizedSelector of guarded BTActionSequence branches, tried in the order they
 * are added. Compared with the AI trees, escape is triggered by CON_InSkillRange and sits above
 * the skills. A patrol branch runs whenever CON_Boss_Is_ALive is false, skills are tried from 4
 * down to 1, and the skill guards check only attack state and skill availability. Death uses
 * NOD_Mate_Death, and the chase nodes are the Mate variants.
 */
using System.Collections.Generic;
using com.BehaviorTree;

/// <summary>
/// NPC行为树
/// </summary>
public class MateEntityBehaviorTreeFactory 
{
    /// <summary>
    /// Static cache keyed by career, separate from the one in AIEntityBehaviorTreeFactory. A
    /// non-null entry is handed to every caller as the same instance.
    /// </summary>
    private static Dictionary<CareerType, BTAction> _bevTrees = new Dictionary<CareerType, BTAction>();

    //==公有==========================================
    public static BTAction GetBehaviorTree(CareerType careerType)
    {
        BTAction btAction = null;
        // A miss leaves btAction null, which the check below treats the same as a stored null, so
        // building follows.
        _bevTrees.TryGetValue(careerType, out btAction);
        if (btAction != null)
        {
            // Cache hit returns the stored tree without building.
            return btAction;
        }
        // Warrior, Archer and Wizard each build a fresh tree on every call. Any other career skips
        // every case and null is returned.
        switch (careerType)
        {
            case CareerType.Warrior:
                btAction = GetWarriorBehavior();
                break;
            case CareerType.Archer:
                btAction = GetArcherBehavior();
                break;
            case CareerType.Wizard:
                btAction = GetWizardBehavior();
                break;
        }
        // The built tree, or null when no case matched.
        return btAction;
    }

    //==私有===========================================
    private static BTAction GetWarriorBehavior()
    {
        // Branch order for the Warrior mate tree: game over, death, wait, cure, invincible,
        // escape, patrol while CON_Boss_Is_ALive is false, skills 4 down to 1, then an unguarded
        // patrol. Escape is guarded only by CON_InSkillRange and sits above every skill, so
        // whenever that condition holds the entity runs NOD_Escape_Range instead of attacking. The
        // boss-dead patrol also sits above the skills, so once CON_Boss_Is_ALive is false no skill
        // branch is reached.
        BTPrioritizedSelector opts = new BTPrioritizedSelector("根");
        //------------------------------------------
        //游戏结束
        opts.AddChild(new BTActionSequence("游戏结束")
            .SetPrecondition(new CON_GameOver())
            .AddChild(new NOD_Empty("游戏结束")));
        //------------------------------------------
        //死亡
        opts.AddChild(new BTActionSequence("死亡")
            .SetPrecondition(new CON_Death())
            .AddChild(new NOD_Mate_Death("死亡动作")));
        //------------------------------------------
        //等待
        opts.AddChild(new BTActionSequence("停留")
            .SetPrecondition(new CON_Wait())
            .AddChild(new NOD_Empty("停留")));
        //------------------------------------------
        //治愈
        opts.AddChild(new BTActionSequence("治愈")
            .SetPrecondition(new BTPreconditionAND()
                            .AddChild(new CON_Skill_Cure_CanUse())
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
            )
            .AddChild(new NOD_Skill_Cure("治愈动作")));

        //------------------------------------------
        //无敌
        opts.AddChild(new BTActionSequence("无敌")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new CON_Skill_Invincible_CanUse())
                .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
            )
            .AddChild(new NOD_Skill_Invincible("无敌动作")));
         //------------------------------------------
        //逃跑
        opts.AddChild(new BTActionSequence("逃跑")
            .SetPrecondition(new CON_InSkillRange())
            .AddChild(new NOD_Escape_Range("逃跑")));
         //------------------------------------------
        //Boss死亡待机
        opts.AddChild(new BTActionSequence("巡逻")
            .SetPrecondition(new BTPreconditionNOT().AddChild(new CON_Boss_Is_ALive()))
            .AddChild(new NOD_Patrol("巡逻动作动作")));

        //------------------------------------------
        //技能4追击
        opts.AddChild(new BTActionSequence("技能4追击")
            .SetPrecondition(new BTPreconditionOR()
                .AddChild(new BTPreconditionAND()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                    .AddChild(new CON_Skill_4_CanUse())
                )
                .AddChild(new BTPreconditionAND()
                    .AddChild(new CON_IsAttacking())
                    .AddChild(new CON_Skill_4_IsUsing())
                )
            )
            .AddChild(new NOD_Skill_Tread_Mate_Chase("技能4追击动作")));
        //------------------------------------------
        //技能3追击
        opts.AddChild(new BTActionSequence("技能3追击")
            .SetPrecondition(new BTPreconditionOR()
                .AddChild(new BTPreconditionAND()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                    .AddChild(new CON_Skill_3_CanUse())
                )
                .AddChild(new BTPreconditionAND()
                    .AddChild(new CON_IsAttacking())
                    .AddChild(new CON_Skill_3_IsUsing())
                )
            )
            .AddChild(new NOD_Skill_Cyclone_Mate_Chase("技能3追击动作")));
        //------------------------------------------
        //技能2追击
        opts.AddChild(new BTActionSequence("技能2追击")
            .SetPrecondition(new BTPreconditionOR()
                .AddChild(new BTPreconditionAND()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                    .AddChild(new CON_Skill_2_CanUse())
                )
                .AddChild(new BTPreconditionAND()
                    .AddChild(new CON_IsAttacking())
                    .AddChild(new CON_Skill_2_IsUsing())
                )
            )
            .AddChild(new NOD_Skill_2_Mate_Chase("技能2追击动作")));
        //------------------------------------------
        //技能1追击
        opts.AddChild(new BTActionSequence("技能1追击")
            .SetPrecondition(new BTPreconditionOR()
                .AddChild(new BTPreconditionAND()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                    .AddChild(new CON_Skill_1_CanUse())
                )
                .AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking()).AddChild(new CON_Skill_1_IsUsing()))
            )
            .AddChild(new NOD_Skill_1_Mate_Chase("技能1追击动作")));

        //------------------------------------------
        //待机
        opts.AddChild(new BTActionSequence("巡逻")
            .SetPrecondition(new BTPreconditionNone())
            .AddChild(new NOD_Patrol("巡逻动作动作")));
        // There are two patrol branches. The earlier one is taken when the boss check is false.
        // The last one is taken when the boss check is true but no skill guard holds, for example
        // while attacking with none of skills 1 to 4 in use.
        return opts;
    }

    /// <summary>
    /// Builds the Archer mate tree, the same as the Warrior one, including the Tread and Cyclone
    /// mate chase nodes for skills 4 and 3.
    /// </summary>
    private static BTAction GetArcherBehavior()
    {
        // Skill guards here are only (NOT attacking AND skill n can be used) OR (attacking AND
        // skill n is in use), with no HP, target or search-cooldown terms. Example: when not
        // attacking with skills 4 and 2 usable, the skill 4 branch is reached first and taken.
        // While attacking with skill 2 in use, skills 4 and 3 fail on both arms, and the skill 2
        // branch keeps running.
        BTPrioritizedSelector opts = new BTPrioritizedSelector("根");
        //------------------------------------------
        //游戏结束
        opts.AddChild(new BTActionSequence("游戏结束").SetPrecondition(new CON_GameOver())
                                                 .AddChild(new NOD_Empty("游戏结束")));
        //------------------------------------------
        //死亡
        opts.AddChild(new BTActionSequence("死亡").SetPrecondition(new CON_Death())
                                                .AddChild(new NOD_Mate_Death("死亡动作")));
        //------------------------------------------
        //等待
        opts.AddChild(new BTActionSequence("停留")
            .SetPrecondition(new CON_Wait())
            .AddChild(new NOD_Empty("停留")));
        //------------------------------------------
        //治愈
        opts.AddChild(new BTActionSequence("治愈")
            .SetPrecondition(new BTPreconditionAND()
                            .AddChild(new CON_Skill_Cure_CanUse())
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
            )
            .AddChild(new NOD_Skill_Cure("治愈动作")));

        //------------------------------------------
        //无敌
        opts.AddChild(new BTActionSequence("无敌")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new CON_Skill_Invincible_CanUse())
                .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
            )
            .AddChild(new NOD_Skill_Invincible("无敌动作")));
        //------------------------------------------
        //逃跑
        opts.AddChild(new BTActionSequence("逃跑")
            .SetPrecondition(new CON_InSkillRange())
            .AddChild(new NOD_Escape_Range("逃跑")));

        //------------------------------------------
        //Boss死亡待机
        opts.AddChild(new BTActionSequence("巡逻")
            .SetPrecondition(new BTPreconditionNOT().AddChild(new CON_Boss_Is_ALive()))
            .AddChild(new NOD_Patrol("巡逻动作动作")));

        //------------------------------------------
        //技能4追击
        opts.AddChild(new BTActionSequence("技能4追击")
            .SetPrecondition(new BTPreconditionOR()
                .AddChild(new BTPreconditionAND()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                    .AddChild(new CON_Skill_4_CanUse())
                )
                .AddChild(new BTPreconditionAND()
                    .AddChild(new CON_IsAttacking())
                    .AddChild(new CON_Skill_4_IsUsing())
                )
            )
            .AddChild(new NOD_Skill_Tread_Mate_Chase("技能4追击动作")));
        //------------------------------------------
        //技能3追击
        opts.AddChild(new BTActionSequence("技能3追击")
            .SetPrecondition(new BTPreconditionOR()
                .AddChild(new BTPreconditionAND()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                    .AddChild(new CON_Skill_3_CanUse())
                )
                .AddChild(new BTPreconditionAND()
                    .AddChild(new CON_IsAttacking())
                    .AddChild(new CON_Skill_3_IsUsing())
                )
            )
            .AddChild(new NOD_Skill_Cyclone_Mate_Chase("技能3追击动作")));
        //------------------------------------------
        //技能2追击
        opts.AddChild(new BTActionSequence("技能2追击")
            .SetPrecondition(new BTPreconditionOR()
                .AddChild(new BTPreconditionAND()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                    .AddChild(new CON_Skill_2_CanUse())
                )
                .AddChild(new BTPreconditionAND()
                    .AddChild(new CON_IsAttacking())
                    .AddChild(new CON_Skill_2_IsUsing())
                )
            )
            .AddChild(new NOD_Skill_2_Mate_Chase("技能2追击动作")));
        //------------------------------------------
        //技能1追击
        opts.AddChild(new BTActionSequence("技能1追击")
            .SetPrecondition(new BTPreconditionOR()
                .AddChild(new BTPreconditionAND()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                    .AddChild(new CON_Skill_1_CanUse())
                ).AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking())
                .AddChild(new CON_Skill_1_IsUsing()))
            )
            .AddChild(new NOD_Skill_1_Mate_Chase("技能1追击动作")));

        //------------------------------------------
        //待机
        opts.AddChild(new BTActionSequence("巡逻")
            .SetPrecondition(new BTPreconditionNone())
            .AddChild(new NOD_Patrol("巡逻动作动作")));
        // Returns the root, a tree separate from the Warrior one even though the nodes match.
        return opts;
    }

    /// <summary>
    /// Builds the Wizard mate tree. It has no wait branch, so CON_Wait plays no part in it, and its
    /// skills 4 and 3 use NOD_Skill_4_Mate_Chase and NOD_Skill_3_Mate_Chase.
    /// </summary>
    private static BTAction GetWizardBehavior()
    {
        // Branch order: game over, death, cure, invincible, range escape, boss-dead patrol, skills
        // 4 down to 1, fallback patrol. With no wait branch, cure follows death directly, though
        // it still requires NOT attacking.
        BTPrioritizedSelector opts = new BTPrioritizedSelector("根");
        //------------------------------------------
        //游戏结束
        opts.AddChild(new BTActionSequence("游戏结束").SetPrecondition(new CON_GameOver())
                                                    .AddChild(new NOD_Empty("游戏结束")));
        //------------------------------------------
        //死亡
        opts.AddChild(new BTActionSequence("死亡").SetPrecondition(new CON_Death())
                                                .AddChild(new NOD_Mate_Death("死亡动作")));

        //------------------------------------------
        //治愈
        opts.AddChild(new BTActionSequence("治愈")
            .SetPrecondition(new BTPreconditionAND()
                    .AddChild(new CON_Skill_Cure_CanUse())
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
            )
            .AddChild(new NOD_Skill_Cure("治愈动作")));

        //------------------------------------------
        //无敌
        opts.AddChild(new BTActionSequence("无敌")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new CON_Skill_Invincible_CanUse())
                .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
            )
            .AddChild(new NOD_Skill_Invincible("无敌动作")));

        //------------------------------------------
        //逃跑
        opts.AddChild(new BTActionSequence("逃跑")
            .SetPrecondition(new CON_InSkillRange())
            .AddChild(new NOD_Escape_Range("逃跑")));
        //------------------------------------------
        //Boss死亡待机
        opts.AddChild(new BTActionSequence("巡逻")
            .SetPrecondition(new BTPreconditionNOT().AddChild(new CON_Boss_Is_ALive()))
            .AddChild(new NOD_Patrol("巡逻动作动作")));
        //------------------------------------------
        //技能4追击
        opts.AddChild(new BTActionSequence("技能4追击")
            .SetPrecondition(new BTPreconditionOR()
                .AddChild(new BTPreconditionAND()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                    .AddChild(new CON_Skill_4_CanUse())
                )
                .AddChild(new BTPreconditionAND()
                    .AddChild(new CON_IsAttacking())
                    .AddChild(new CON_Skill_4_IsUsing())
                )
            )
            .AddChild(new NOD_Skill_4_Mate_Chase("技能4追击动作")));
        //------------------------------------------
        //技能3追击
        opts.AddChild(new BTActionSequence("技能3追击")
            .SetPrecondition(new BTPreconditionOR()
                .AddChild(new BTPreconditionAND()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                    .AddChild(new CON_Skill_3_CanUse()))
                .AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking())
                    .AddChild(new CON_Skill_3_IsUsing())
                )
            )
            .AddChild(new NOD_Skill_3_Mate_Chase("技能3追击动作")));
        //------------------------------------------
        //技能2追击
        opts.AddChild(new BTActionSequence("技能2追击")
            .SetPrecondition(new BTPreconditionOR()
                .AddChild(new BTPreconditionAND()
                    .AddChild(new BTPreconditionNOT()
                        .AddChild(new CON_IsAttacking()))
                    .AddChild(new CON_Skill_2_CanUse())
                ).AddChild(new BTPreconditionAND()
                .AddChild(new CON_IsAttacking())
                .AddChild(new CON_Skill_2_IsUsing())
                )
            )
            .AddChild(new NOD_Skill_2_Mate_Chase("技能2追击动作")));
        //------------------------------------------
        //技能1追击
        opts.AddChild(new BTActionSequence("技能1追击")
            .SetPrecondition(new BTPreconditionOR()
                .AddChild(new BTPreconditionAND()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                    .AddChild(new CON_Skill_1_CanUse())
                )
                .AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking())
                .AddChild(new CON_Skill_1_IsUsing())
                )
            )
            .AddChild(new NOD_Skill_1_Mate_Chase("技能1追击动作")));

        //------------------------------------------
        //待机
        opts.AddChild(new BTActionSequence("巡逻")
            .SetPrecondition(new BTPreconditionNone())
            .AddChild(new NOD_Patrol("巡逻动作动作")));
        // Returns the root; the caller sees it only as BTAction.
        return opts;
    }
}
