/*
 * Sets up a debug panel whose buttons change game state directly. They cover account values
 * (level, diamonds, coin, Dan), inventory items, skills, and the current battle (AI hp, player
 * exp, AI behaviour), plus AI settings in GMConfig and the PlayerPrefs store. Every listener is
 * attached once in DoInit. Handlers that change app data call commit, and some also send a save
 * command. Battle buttons do nothing unless stage.stageData is a BattleData.
 */
using cfg.common;
using cfg.extend;
using Lib.core.manager;
using Lib.core.ui;
using Lib.manager;
using Lib.ui;
using Newtonsoft.Json;
using RSG;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class GMMediator : BaseMediator
{
    public Button BtnGM;
    public GameObject panel;
    public Button BtnLevel;
    public Button BtnDiamond;
    public Button BtnGold;
    public Button BtnEquip;
    public Button BtnSkill;
    public Button BtnKill;
    public Button BtnExp;
    public Button BtnAI;
    public Button BtnAICount;
    public Button BtnAICareer;
    public Text Career;
    public Button BtnDan;
    public InputField inputGold;
    public InputField inputEquip;
    public InputField inputSkill;
    public InputField inputAICount;
    public Button BtnClearData;
    public Button BtnRole;
    public Button BtnWeaponSkin;

    public override IPromise DoInit()
    {
        // The panel starts hidden; BtnGM toggles it on and off.
        panel.SetActive(false);

        BtnGM.onClick.AddListener(() =>
        {
            if (panel.activeSelf)
            {
                panel.SetActive(false);
            }
            else
            {
                panel.SetActive(true);
            }
        });

        BtnLevel.onClick.AddListener(() =>
        {
            app.appData.userInfo.level++;
            app.appData.userInfo.commit();
        });

        BtnDiamond.onClick.AddListener(() =>
        {
            app.appData.userInfo.diamonds += 1000;
            app.appData.userInfo.commit();
        });

        BtnGold.onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(inputGold.text))
            {
                // coin is kept as a decimal string and added as BigInteger, so the total can go
                // past the long range; "999" plus "1" gives "1000". Input that is not a number
                // throws.
                app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + BigInteger.Parse(inputGold.text)).ToString();
                app.appData.userInfo.commit();
            }
        });

        BtnEquip.onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(inputEquip.text))
            {
                // Input is comma-separated integers. The first three go to CreateItem with 1 in
                // its second slot, and an optional fourth sets the count for non-equipment items.
                // Fewer than three values throws.
                string[] args = inputEquip.text.Split(',');
                var eq = ItemUtils.CreateItem(app, int.Parse(args[0]), 1, int.Parse(args[1]), int.Parse(args[2]));
                // Equipment gets skills and attributes and is always added as a new entry. Other
                // items stack onto an existing entry with the same config ID if one exists.
                if (eq.config.Type == ItemType.Equip)
                {
                    SkillUtils.InitItemSkills(app, eq);
                    AttributeUtils.RefreshSingleAttribute(eq);
                    app.appData.itemData.AddItem(eq);
                }
                else
                {
                    if (args.Length > 3)
                    {
                        eq.count = int.Parse(args[3]);
                    }
                    var exists = app.appData.itemData.GetItemByConfigId(eq.config.ID);
                    if(exists != null)
                    {
                        exists.count += eq.count;
                        exists.commit();
                    }
                    else
                    {
                        app.appData.itemData.AddItem(eq);
                    }
                }
                // The item list is committed before the save command so listeners see the change
                // even if the save is still running.
                app.appData.itemData.commit();
                new SaveItemInfoCmd(app).Send();
            }
        });

        BtnSkill.onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(inputSkill.text))
            {
                new AddSkillCmd(app).Send(int.Parse(inputSkill.text));
            }
        });

        BtnKill.onClick.AddListener(() =>
        {
            // The cast gives null outside a battle, and then the button does nothing.
            var bd = stage.stageData as BattleData;
            if (bd != null)
            {
                bd.entityComponent.players.ForEach((player) =>
                {
                    // Only AI-controlled players, those with an aIConfig, are set to 0 hp; the
                    // local player is not touched.
                    if (player.aIConfig != null)
                    {
                        player.GetComponent<CurrentAttributeComponent>().hp = 0;
                        player.GetComponent<CurrentAttributeComponent>().commit();
                        bd.Ranking = 1;
                    }
                });
                // The win action is queued once, after every AI player has been handled.
                bd.playerInfo.AddAction(new PlayWinAction(bd, bd.playerInfo, 4));
            }
        });

        BtnExp.onClick.AddListener(() =>
        {
            var bd = stage.stageData as BattleData;
            if (bd != null)
            {
                var ca = bd.playerInfo.GetComponent<CurrentAttributeComponent>();
                // Adding 5000 exp can be enough for several levels; LevelUp handles them one at a
                // time.
                ca.exp += 5000;
                LevelUp(bd, ca);
                bd.playerInfo.GetComponent<CurrentAttributeComponent>().commit();
            }
        });

        BtnAI.onClick.AddListener(() =>
        {
            var bd = stage.stageData as BattleData;
            if (bd != null)
            {
                bd.entityComponent.players.ForEach((player) =>
                {
                    if (player.aIConfig != null)
                    {
                        // Clearing the behaviour tree acts only on AI players.
                        player.behaviorTree = null;
                    }
                });
            }
        });

        BtnDan.onClick.AddListener(() =>
        {
            // Dan is capped at the number of Dan rewards. With 10 rewards, Dan 10 stays 10, and
            // Dan 9 becomes 10. maxDan is raised only on an increment.
            if (app.appData.userInfo.Dan >= app.appData.danRewardData.list.Count)
            {
                app.appData.userInfo.Dan = app.appData.danRewardData.list.Count;
            }
            else
            {
                app.appData.userInfo.Dan++;
                app.appData.userInfo.maxDan = Mathf.Max(app.appData.userInfo.maxDan, app.appData.userInfo.Dan);
            }
            app.appData.userInfo.commit();
        });

        BtnAICareer.onClick.AddListener(() =>
        {
            // The career cycles None, Warrior, Wizard, Archer, then back to Warrior; it never
            // returns to None.
            if (GMConfig.AI_Career == CareerType.None)
            {
                GMConfig.AI_Career = CareerType.Warrior;
                Career.text = "AI-战士";
            }
            else if (GMConfig.AI_Career == CareerType.Warrior)
            {
                GMConfig.AI_Career = CareerType.Wizard;
                Career.text = "AI-法师";
            }
            else if (GMConfig.AI_Career == CareerType.Wizard)
            {
                GMConfig.AI_Career = CareerType.Archer;
                Career.text = "AI-弓手";
            }
            else if (GMConfig.AI_Career == CareerType.Archer)
            {
                GMConfig.AI_Career = CareerType.Warrior;
                Career.text = "AI-战士";
            }
        });


        BtnAICount.onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(inputAICount.text))
            {
                // Text that is not an integer makes int.Parse throw.
                GMConfig.AI_COUNT = int.Parse(inputAICount.text);
            }
        });

        BtnClearData.onClick.AddListener(() =>
        {
            // This clears every PlayerPrefs key; the data already held in appData in memory is
            // left unchanged.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        });

        BtnRole.onClick.AddListener(() =>
        {
            for (int i = 0; i < app.appData.roles.Count; i++)
            {
                app.appData.roles[i].status = 2;
            }
        });

        BtnWeaponSkin.onClick.AddListener(() =>
        {
            foreach (var item in app.appData.weaponSkinData.weaponSkins)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    // Every skin in every group is set to state 1, and then the skin data is saved
                    // once.
                    item.Value[i].state = 1;
                }
            }
            new SaveWeaponSkinDataCmd(app).Send();
        });

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Stopping the mediator destroys its whole GameObject.
        Destroy(gameObject);
        return base.DoStop();
    }

    /// <summary>
    /// This levels up recursively while exp &gt;= maxExp. Each level subtracts the old maxExp, then
    /// sets maxExp = gameConfig[12] + (level - 1) * gameConfig[13]. It also plays the level-up
    /// effect, adds a skill point and asks for skill choices. For example, exp 5200 with maxExp
    /// 1000 goes to level +1 with exp 4200, then repeats against the new maxExp.
    /// </summary>
    private void LevelUp(BattleData battleData, CurrentAttributeComponent sourceAttribute)
    {
        if (sourceAttribute.exp >= sourceAttribute.maxExp)
        {
            sourceAttribute.level += 1;
            sourceAttribute.exp -= sourceAttribute.maxExp;
            sourceAttribute.maxExp = app.configData.gameConfig[12].Value + (sourceAttribute.level - 1) * app.configData.gameConfig[13].Value;
            battleData.playerInfo.PlayerFollowFx("Battle/Prefabs/SpecialEffects/16_FX_YD_shengji", 10);
            battleData.playerInfo.commit();
            sourceAttribute.SkillCount++;
            new GetSelectSkillsCmd(app).Send(battleData.playerInfo);
            if (sourceAttribute.exp >= sourceAttribute.maxExp)
            {
                LevelUp(battleData, sourceAttribute);
            }
        }
    }
}
