/*
 * Builds the behavior trees that drive AI entities, one tree shape per CareerType. GetBehaviorTree
 * is the only public entry: it reads the static _bevTrees dictionary and, on a miss, calls the
 * matching private builder. Each builder returns a BTPrioritizedSelector root whose children are
 * BTActionSequence branches, and each branch is guarded by a precondition tree of AND, OR and NOT
 * nodes over CON_ conditions and ends in one NOD_ action. The order of the AddChild calls is the
 * priority order: game over, death, wait, cure, invincible, skills 1 to 4, escape, then an
 * unguarded patrol. All three builders share this structure; only the Warrior tree uses different
 * chase nodes for skills 3 and 4.
 */
using System.Collections.Generic;
using com.BehaviorTree;

/// <summary>
/// AI角色(怪物/队友)行为树
/// </summary>
public class AIEntityBehaviorTreeFactory
{

    /// <summary>
    /// Cache of built trees keyed by career type. Because it is static, every caller shares it, and
    /// a non-null entry is returned as the same instance to each caller that asks for that career.
    /// </summary>
    private static Dictionary<CareerType, BTAction> _bevTrees = new Dictionary<CareerType, BTAction>();

    //==公有==========================================
    public static BTAction GetBehaviorTree(CareerType careerType)
    {
        // Starts as null, so a cache miss followed by an unmatched career ends with the method
        // returning null.
        BTAction btAction = null;
        // TryGetValue sets btAction to null on a miss, so the check below treats a missing key and
        // a stored null the same way and falls through to building.
        _bevTrees.TryGetValue(careerType, out btAction);
        if (btAction != null)
        {
            // Cache hit: the stored tree is returned and no builder runs.
            return btAction;
        }
        // Each known career calls its own builder, and each builder call allocates a whole new
        // node tree. A career with no case here skips the switch and null is returned, so callers
        // have to handle a null tree.
        switch (careerType)
        {
            // Careers map to builders one to one, so a new career needs both a case here and its
            // own builder.
            case CareerType.Warrior:
                // Warrior gets the only AI tree whose skill 3 and skill 4 branches use
                // NOD_Skill_Cyclone_Chase and NOD_Skill_Tread_Chase.
                btAction = GetWarriorBehavior();
                break;
            case CareerType.Archer:
                // The Archer and Wizard builders produce identical trees but are separate methods,
                // so an edit to one leaves the other unchanged.
                btAction = GetArcherBehavior();
                break;
            case CareerType.Wizard:
                btAction = GetWizardBehavior();
                break;
        }
        // Either the freshly built tree or null when no case matched.
        return btAction;
    }

    /// <summary>
    /// Builds the Warrior tree. Every skill branch n shares a four-term AND guard: (NOT
    /// CON_HpEscape OR CON_ForceBattle) AND (CON_HasTarget OR an enemy within skill n's range) AND
    /// CON_SearchCD AND ((NOT attacking AND skill n can be used) OR (attacking AND skill n is in
    /// use)). The second term is met by either a target or an in-range enemy. The last term lets a
    /// skill that is already running keep its branch, but it keeps any new skill from starting
    /// mid-attack.
    /// </summary>
    private static BTAction GetWarriorBehavior()
    {
        // Branches are tried in the order they are added, so earlier ones take precedence. Game
        // over and death come first, so once either holds no later branch is reached. Game over
        // and wait both run NOD_Empty, which counts down the shared waitTime and stays Running
        // until it drops below zero. Because wait sits above cure and invincible, neither can fire
        // while CON_Wait holds. Cure and invincible both require NOT attacking, so they never
        // interrupt an attack in progress. The final patrol branch has BTPreconditionNone and is
        // taken whenever no earlier guard holds.
        BTPrioritizedSelector opts = new BTPrioritizedSelector("根");
        //------------------------------------------
        //游戏结束
        opts.AddChild(new BTActionSequence("游戏结束").SetPrecondition(new CON_GameOver())
                                                    .AddChild(new NOD_Empty("游戏结束")));
        //------------------------------------------
        //死亡
        opts.AddChild(new BTActionSequence("死亡").SetPrecondition(new CON_Death())
                                                .AddChild(new NOD_Death("死亡动作")));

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
        //技能1追击
        opts.AddChild(new BTActionSequence("技能1追击")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionOR()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))//血量大于逃跑的预设值
                    .AddChild(new CON_ForceBattle()))//或者一直执行战斗
                .AddChild(new BTPreconditionOR().AddChild(new CON_HasTarget())//包含targetID不为空
                         .AddChild(new CON_EnemyNearBy_Skill_1()))//或者敌人在技能距离内
                .AddChild(new CON_SearchCD())//寻找CD为0
                .AddChild(new BTPreconditionOR()
                        .AddChild(new BTPreconditionAND().AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking())).AddChild(new CON_Skill_1_CanUse()))//(没有攻击且技能可释放)
                        .AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking()).AddChild(new CON_Skill_1_IsUsing()))//或者技能释放中
                )
            )
            .AddChild(new NOD_Skill_1_Chase("技能1追击动作")));
        //------------------------------------------
        //技能2追击
        opts.AddChild(new BTActionSequence("技能2追击")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionOR()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape())) 
                    .AddChild(new CON_ForceBattle()))
                .AddChild(new BTPreconditionOR().AddChild(new CON_HasTarget())
                            .AddChild(new CON_EnemyNearBy_Skill_2()))
                .AddChild(new CON_SearchCD())
                .AddChild(new BTPreconditionOR()
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                            .AddChild(new CON_Skill_2_CanUse())
                        )
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new CON_IsAttacking())
                            .AddChild(new CON_Skill_2_IsUsing())
                        )
                )
            )
            .AddChild(new NOD_Skill_2_Chase("技能2追击动作")));
        //------------------------------------------
        //技能3追击
        opts.AddChild(new BTActionSequence("技能3追击")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionOR()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))
                    .AddChild(new CON_ForceBattle()))
                .AddChild(new BTPreconditionOR()
                    .AddChild(new CON_HasTarget())
                    .AddChild(new CON_EnemyNearBy_Skill_3()))
                .AddChild(new CON_SearchCD())
                .AddChild(new BTPreconditionOR()
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                            .AddChild(new CON_Skill_3_CanUse()))
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new CON_IsAttacking())
                            .AddChild(new CON_Skill_3_IsUsing())
                        )
                )
            )
            .AddChild(new NOD_Skill_Cyclone_Chase("技能3追击动作")));
        //------------------------------------------
        //技能4追击
        opts.AddChild(new BTActionSequence("技能4追击")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionOR()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))
                    .AddChild(new CON_ForceBattle()))
                .AddChild(new BTPreconditionOR()
                    .AddChild(new CON_HasTarget())
                    .AddChild(new CON_EnemyNearBy_Skill_4()))
                .AddChild(new CON_SearchCD())
                .AddChild(new BTPreconditionOR()
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                            .AddChild(new CON_Skill_4_CanUse()))
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new CON_IsAttacking())
                            .AddChild(new CON_Skill_4_IsUsing())
                        )
                )
            )
            .AddChild(new NOD_Skill_Tread_Chase("技能4追击动作")));
        //------------------------------------------
        //逃跑
        opts.AddChild(new BTActionSequence("逃跑")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionNOT().AddChild(new CON_ForceBattle()))//没有在强制战斗状态
                .AddChild(new CON_EnemyNearBy())//附近出现敌人
                .AddChild(new CON_HpEscape()))//血量低于逃跑的血值
            .AddChild(new NOD_Escape("逃跑")));

        //------------------------------------------
        //待机
        opts.AddChild(new BTActionSequence("巡逻")
            .SetPrecondition(new BTPreconditionNone())
            .AddChild(new NOD_Patrol("巡逻动作动作")));
        // Example with forced battle on: the first skill term passes at any HP, and escape fails
        // on its NOT CON_ForceBattle term. The entity therefore either uses a skill or patrols,
        // and never escapes.
        return opts;
    }

    /// <summary>
    /// Builds the Archer tree. It matches the Warrior tree branch for branch, except that skills 3
    /// and 4 chase with NOD_Skill_3_Chase and NOD_Skill_4_Chase.
    /// </summary>
    private static BTAction GetArcherBehavior()
    {
        // Example: the entity is attacking with skill 2 in use. Skill 1's guard fails, since NOT
        // attacking is false and skill 1 is not in use. Skill 2's guard passes on its second arm,
        // so the running skill continues. If instead the entity is not attacking and skills 1 and
        // 2 are both usable with a target, skill 1 is reached first and taken, because
        // lower-numbered skills are added earlier.
        BTPrioritizedSelector opts = new BTPrioritizedSelector("根");
        //------------------------------------------
        //游戏结束
        opts.AddChild(new BTActionSequence("游戏结束").SetPrecondition(new CON_GameOver())
                                                    .AddChild(new NOD_Empty("游戏结束")));
        //------------------------------------------
        //死亡
        opts.AddChild(new BTActionSequence("死亡").SetPrecondition(new CON_Death())
                                                .AddChild(new NOD_Death("死亡动作")));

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
        //技能1追击
        opts.AddChild(new BTActionSequence("技能1追击")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionOR()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))//血量大于逃跑的预设值
                    .AddChild(new CON_ForceBattle()))//或者一直执行战斗
                .AddChild(new BTPreconditionOR().AddChild(new CON_HasTarget())//包含targetID不为空
                         .AddChild(new CON_EnemyNearBy_Skill_1()))//或者敌人在技能距离内
                .AddChild(new CON_SearchCD())//寻找CD为0
                .AddChild(new BTPreconditionOR()
                        .AddChild(new BTPreconditionAND().AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking())).AddChild(new CON_Skill_1_CanUse()))//(没有攻击且技能可释放)
                        .AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking()).AddChild(new CON_Skill_1_IsUsing()))//或者技能释放中
                )
            )
            .AddChild(new NOD_Skill_1_Chase("技能1追击动作")));
        //------------------------------------------
        //技能2追击
        opts.AddChild(new BTActionSequence("技能2追击")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionOR()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape())) 
                    .AddChild(new CON_ForceBattle()))
                .AddChild(new BTPreconditionOR().AddChild(new CON_HasTarget())
                            .AddChild(new CON_EnemyNearBy_Skill_2()))
                .AddChild(new CON_SearchCD())
                .AddChild(new BTPreconditionOR()
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                            .AddChild(new CON_Skill_2_CanUse())
                        )
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new CON_IsAttacking())
                            .AddChild(new CON_Skill_2_IsUsing())
                        )
                )
            )
            .AddChild(new NOD_Skill_2_Chase("技能2追击动作")));
        //------------------------------------------
        //技能3追击
        opts.AddChild(new BTActionSequence("技能3追击")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionOR()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))
                    .AddChild(new CON_ForceBattle()))
                .AddChild(new BTPreconditionOR()
                    .AddChild(new CON_HasTarget())
                    .AddChild(new CON_EnemyNearBy_Skill_3()))
                .AddChild(new CON_SearchCD())
                .AddChild(new BTPreconditionOR()
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                            .AddChild(new CON_Skill_3_CanUse()))
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new CON_IsAttacking())
                            .AddChild(new CON_Skill_3_IsUsing())
                        )
                )
            )
            .AddChild(new NOD_Skill_3_Chase("技能3追击动作")));
        //------------------------------------------
        //技能4追击
        opts.AddChild(new BTActionSequence("技能4追击")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionOR()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))
                    .AddChild(new CON_ForceBattle()))
                .AddChild(new BTPreconditionOR()
                    .AddChild(new CON_HasTarget())
                    .AddChild(new CON_EnemyNearBy_Skill_4()))
                .AddChild(new CON_SearchCD())
                .AddChild(new BTPreconditionOR()
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                            .AddChild(new CON_Skill_4_CanUse()))
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new CON_IsAttacking())
                            .AddChild(new CON_Skill_4_IsUsing())
                        )
                )
            )
            .AddChild(new NOD_Skill_4_Chase("技能4追击动作")));
        //------------------------------------------
        //逃跑
        opts.AddChild(new BTActionSequence("逃跑")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionNOT().AddChild(new CON_ForceBattle()))
                .AddChild(new CON_EnemyNearBy())
                .AddChild(new CON_HpEscape()))
            .AddChild(new NOD_Escape("逃跑")));

        //------------------------------------------
        //待机
        opts.AddChild(new BTActionSequence("巡逻")
            .SetPrecondition(new BTPreconditionNone())
            .AddChild(new NOD_Patrol("巡逻动作动作")));
        // Returns the root selector, typed only as BTAction for the caller.
        return opts;
    }

    /// <summary>
    /// Builds the Wizard tree, node for node the same as the Archer tree.
    /// </summary>
    private static BTAction GetWizardBehavior()
    {
        // Example with HP at the escape level and no forced battle: every skill guard fails on its
        // first term. If an enemy is nearby, escape passes all three of its terms and runs; if
        // not, escape fails and the unguarded patrol runs. At HP above the escape level, escape's
        // CON_HpEscape term fails, so escape never competes with the skills even though it is
        // listed after them.
        BTPrioritizedSelector opts = new BTPrioritizedSelector("根");
        //------------------------------------------
        //游戏结束
        opts.AddChild(new BTActionSequence("游戏结束").SetPrecondition(new CON_GameOver())
                                                    .AddChild(new NOD_Empty("游戏结束")));
        //------------------------------------------
        //死亡
        opts.AddChild(new BTActionSequence("死亡").SetPrecondition(new CON_Death())
                                                .AddChild(new NOD_Death("死亡动作")));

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
        //技能1追击
        opts.AddChild(new BTActionSequence("技能1追击")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionOR()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))//血量大于逃跑的预设值
                    .AddChild(new CON_ForceBattle()))//或者一直执行战斗
                .AddChild(new BTPreconditionOR().AddChild(new CON_HasTarget())//包含targetID不为空
                         .AddChild(new CON_EnemyNearBy_Skill_1()))//或者敌人在技能距离内
                .AddChild(new CON_SearchCD())//寻找CD为0
                .AddChild(new BTPreconditionOR()
                        .AddChild(new BTPreconditionAND().AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking())).AddChild(new CON_Skill_1_CanUse()))//(没有攻击且技能可释放)
                        .AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking()).AddChild(new CON_Skill_1_IsUsing()))//或者技能释放中
                )
            )
            .AddChild(new NOD_Skill_1_Chase("技能1追击动作")));
        //------------------------------------------
        //技能2追击
        opts.AddChild(new BTActionSequence("技能2追击")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionOR()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))
                    .AddChild(new CON_ForceBattle()))
                .AddChild(new BTPreconditionOR()
                    .AddChild(new CON_HasTarget())
                    .AddChild(new CON_EnemyNearBy_Skill_2()))
                .AddChild(new CON_SearchCD())
                .AddChild(new BTPreconditionOR()
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                            .AddChild(new CON_Skill_2_CanUse())
                        )
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new CON_IsAttacking())
                            .AddChild(new CON_Skill_2_IsUsing())
                        )
                )
            )
            .AddChild(new NOD_Skill_2_Chase("技能2追击动作")));
        //------------------------------------------
        //技能3追击
        opts.AddChild(new BTActionSequence("技能3追击")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionOR()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))
                    .AddChild(new CON_ForceBattle()))
                .AddChild(new BTPreconditionOR()
                    .AddChild(new CON_HasTarget())
                    .AddChild(new CON_EnemyNearBy_Skill_3()))
                .AddChild(new CON_SearchCD())
                .AddChild(new BTPreconditionOR()
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                            .AddChild(new CON_Skill_3_CanUse()))
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new CON_IsAttacking())
                            .AddChild(new CON_Skill_3_IsUsing())
                        )
                )
            )
            .AddChild(new NOD_Skill_3_Chase("技能3追击动作")));
        //------------------------------------------
        //技能4追击
        opts.AddChild(new BTActionSequence("技能4追击")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionOR()
                    .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))
                    .AddChild(new CON_ForceBattle()))
                .AddChild(new BTPreconditionOR()
                    .AddChild(new CON_HasTarget())
                    .AddChild(new CON_EnemyNearBy_Skill_4()))
                .AddChild(new CON_SearchCD())
                .AddChild(new BTPreconditionOR()
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                            .AddChild(new CON_Skill_4_CanUse()))
                        .AddChild(new BTPreconditionAND()
                            .AddChild(new CON_IsAttacking())
                            .AddChild(new CON_Skill_4_IsUsing())
                        )
                )
            )
            .AddChild(new NOD_Skill_4_Chase("技能4追击动作")));
        //------------------------------------------
        //逃跑
        opts.AddChild(new BTActionSequence("逃跑")
            .SetPrecondition(new BTPreconditionAND()
                .AddChild(new BTPreconditionNOT().AddChild(new CON_ForceBattle()))
                .AddChild(new CON_EnemyNearBy())
                .AddChild(new CON_HpEscape()))
            .AddChild(new NOD_Escape("逃跑")));

        //------------------------------------------
        //待机
        opts.AddChild(new BTActionSequence("巡逻")
            .SetPrecondition(new BTPreconditionNone())
            .AddChild(new NOD_Patrol("巡逻动作动作")));
        // Each call returns a separate tree, since every builder creates its own nodes and none
        // are shared between careers.
        return opts;
    }

}
