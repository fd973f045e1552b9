/*
 * Loads a battle scene while a progress bar fills, then builds the battle's starting data and
 * hands it to the battle stage. BattleLoadingStage adds a BattleLoadingSystem, which starts an
 * async scene load. When the load finishes, the system builds a BattleData in a fixed order: map
 * (props and boxes), the local player, then either free-for-all AI enemies (Challenge) or a boss
 * plus allied AI mates. BattleLoadingData is shared by the stage, system and mediator. Both the
 * load callback and the mediator's per-frame timer write its progress value, and each change
 * redraws the bar.
 */
using RSG;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Loading-screen model shared between the loading stage, system and mediator. It also carries the
/// battle type, the trial hero and skin choices, and the skills to unlock into BattleLoadingSystem.
/// </summary>
public class BattleLoadingData : IData
{
    /// <summary>
    /// Event name that listeners pass to regist. It is raised from the progress setter.
    /// </summary>
    public const string PROGRESS_CHANGE = "progress-change";
    private float _progress;
    public float progress
    {
        get
        {
            return _progress;
        }
        set
        {
            // The event fires only when the value actually changes. Once the mediator clamps
            // progress at 1, further writes of 1 raise no more events.
            if (_progress != value)
            {
                _progress = value;
                changeProperty(PROGRESS_CHANGE);
            }
        }
    }
    public string txt;
    /// <summary>
    /// Seconds since the loading screen started. The mediator accumulates it and caps it at 3.
    /// </summary>
    public float time = 0;
    public BattleType battleType;
    public BattleModelType battleModelType;
    /// <summary>
    /// For these three trial fields, 0 means no trial is set. CreatePlayerData then falls back to
    /// the user's own hero and equipped skin.
    /// </summary>
    public int trialEquipSkin = 0;
    public int trialHeroSkin = 0;
    public int trialHeroID = 0;
    /// <summary>
    /// Skill ids that start at level 1 on the player's three manual slots (indices 2 to 4).
    /// Manual-slot skills not listed here start at level 0.
    /// </summary>
    public List<int> LockSkillList = new List<int>();
}
public class BattleLoadingMediator : BaseMediator
{
    [SerializeField]
    private Image progress;
    [SerializeField]
    private Text text;

    private BattleLoadingData loadingData;
    public override IPromise DoInit()
    {
        // The listener is registered on the shared data object, so any code that sets progress
        // also redraws this bar.
        loadingData = (BattleLoadingData)systemData;
        loadingData.regist(BattleLoadingData.PROGRESS_CHANGE, LoadingProgressChange);
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        // Resetting both fields restarts the timed fill from an empty bar each time the screen
        // starts.
        loadingData.progress = 0;
        loadingData.time = 0;
        loadingData.commit();
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        GameObject.Destroy(gameObject);
        return base.DoStop();
    }
    /// <summary>
    /// Runs every frame and drives the bar on a fixed 3-second timer, separate from real scene-load
    /// progress. For example, after 1.5 s, time is 1.5 and progress is 0.5.
    /// </summary>
    private void Update()
    {
        if (loadingData != null)
        {
            loadingData.time += Time.deltaTime;
            // Capping time at 3 keeps progress at 1, so the bar never overfills.
            if (loadingData.time >= 3)
            {
                loadingData.time = 3;
            }
            loadingData.progress = loadingData.time / 3f;
            loadingData.commit();
        }
    }
    private void LoadingProgressChange(object[] args)
    {
        // Reads the current value from the shared data rather than from the event args.
        progress.fillAmount = loadingData.progress;
    }
}
public class BattleLoadingStage : BaseStage
{
    public override IPromise DoInit()
    {
        BattleLoadingData loadingData = (BattleLoadingData)stageData;
        // The system is given no extra data. It reads the stage's BattleLoadingData through
        // stageData in its own DoInit.
        AddSystem(new BattleLoadingSystem(), new IData[] { });
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        // The first analytics event is sent only during the guide. The second is sent on every
        // start.
        if (app.appData.guideData.isGuide)
        {
            app.cpsSystem.EventRequest("1009", "1");
        }
        app.cpsSystem.EventRequest("50001", "1");
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
/// <summary>
/// Drives the scene load and, on completion, builds every entity of the battle before switching to
/// BattleStage.
/// </summary>
public class BattleLoadingSystem : BaseSystem
{
    private BattleLoadingData battleLoadingData;
    public BattleLoadingSystem()
    {
        // The BattleScenes field initializer runs before this constructor body, so the list
        // already exists here. Challenge battles pick from these two scenes.
        BattleScenes.Add("Battle_1");
        BattleScenes.Add("Battle_2");
    }
    public override IPromise DoInit()
    {
        battleLoadingData = stageData as BattleLoadingData;
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        // The load runs as a coroutine on the app object. The first callback mirrors load progress
        // into the loading data. The second runs once, after the scene is active.
        app.StartCoroutine(LoadStageScene(GetScene(), (async) =>
        {
            // This write competes with the mediator's timer, which overwrites progress each frame.
            battleLoadingData.progress = async.progress;
            battleLoadingData.commit();
        }, (async) =>
        {
            BattleData battleData = new BattleData();
            battleData.battleLoadingData = battleLoadingData;
            battleData.damageComponent = new DamageComponent(app, battleData);
            battleData.battleType = battleLoadingData.battleType;
            battleData.battleModelType = battleLoadingData.battleModelType;
            // Order matters. CreateMapData sets mapInfo, whose enemyCount the loops below read.
            // CreatePlayerData sets playerInfo, whose camp CreateMateData copies.
            CreateMapData(battleData);
            CreatePlayerData(battleData);
            // Challenge spawns enemyCount independent AI enemies. Any other type spawns one boss
            // plus enemyCount mates allied with the player.
            if (battleLoadingData.battleType == BattleType.Challenge)
            {
                for (int i = 0; i < battleData.mapInfo.enemyCount; i++)
                {
                    //创建AI
                    CreateEnemyData(battleData);
                }
            }
            else
            {
                //创建BOSS
                CreateBossData(battleData);
                for (int i = 0; i < battleData.mapInfo.enemyCount; i++)
                {
                    //创建AI
                    CreateMateData(battleData);
                }
            }
            // Stores a running battle count. The very first battle reads 0 and saves 1; the next
            // reads 1 and saves 2.
            battleData.isFirstBattle = app.localStorageSystem.GetInt("isFirstBattle", 0);
            app.localStorageSystem.SetInt("isFirstBattle", battleData.isFirstBattle + 1);
            // Switches to the battle stage with the fully built data as its stage data.
            app.RunWithStage(new BattleStage(), battleData);
        }));
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
    List<string> BattleScenes = new List<string>();
    private string GetScene()
    {
        // Challenge picks one of the two listed scenes at random. Every other battle type always
        // uses the third scene.
        if (battleLoadingData.battleType == BattleType.Challenge)
        {
            return Utils.GetRandomInList(BattleScenes);
        }
        else
        {
            return "Battle_3";
        }
    }

    protected IEnumerator LoadStageScene(string name, Action<AsyncOperation> progress, Action<AsyncOperation> complete)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(name);
        // With activation disabled, Unity holds progress at 0.9 and does not switch scenes until
        // activation is allowed below.
        async.allowSceneActivation = false;
        while (async.isDone == false)
        {
            progress(async);

            // At 0.9 the scene data is loaded, so activation is allowed. isDone becomes true once
            // the switch completes.
            if (async.progress >= 0.9f)
            {
                async.allowSceneActivation = true;
            }
            // Polls twice a second, so progress callbacks arrive at most every 0.5 s.
            yield return new WaitForSeconds(0.5f);
        }
        // Runs after the loop ends, with the new scene already active.
        complete(async);
    }
    /// <summary>
    /// 创建地图数据
    /// </summary>
    /// <param name="battleData"></param>
    private void CreateMapData(BattleData battleData)
    {
        MapInfo mapInfo = new MapInfo();
        // Boss battles always use gameConfig[39]. Other types use the count chosen on the
        // battle-mode screen (GMConfig.AI_COUNT), unless it is -1, in which case they also use
        // gameConfig[39].
        if (battleData.battleType == BattleType.Boss)
        {
            mapInfo.totalEnemyCount = app.configData.gameConfig[39].Value;
        }
        else
        {
            mapInfo.totalEnemyCount = GMConfig.AI_COUNT == -1 ? app.configData.gameConfig[39].Value : GMConfig.AI_COUNT;
        }
        // The total is recorded here, and enemyCount starts equal to it.
        mapInfo.enemyCount = mapInfo.totalEnemyCount;
        //加载道具    
        for (int i = 0; i < 3; i++)
        {
            // Creates three map props from item configs 8, 9 and 10. Their spawn ids are 1, 2 and
            // 3, each with a 20-second spawn time and its timer starting at 0.
            mapInfo.props.Add(app.configData.itemConfig[i + 8]);
            PropSpawn prop = new PropSpawn(new PropSpawnConfig() { Id = i + 1, SpawnTime = 20 });
            prop.propInfo = ItemUtils.CreateItem(app, i + 8, 1, 0, 0);
            prop.propInfo.AddComponent<DamageComponent>(battleData.damageComponent);
            prop.Timer = 0f;
            prop.commit();
            //加载技能
            SkillUtils.InitItemSkills(app, prop.propInfo);
            battleData.entityComponent.props.Add(prop);
        }
        for (int i = 1; i <= 3; i++)
        {
            // Box configs are read at ids 1100, 1200 and 1300 (1000 + i*100 for i = 1 to 3).
            mapInfo.boxes.Add(app.configData.itemConfig[1000 + i * 100]);
        }
        // Places 10 boxes, each with a random one of those configs, in the shared box camp, with
        // radius 0.7.
        for (int i = 0; i < 10; i++)
        {
            BoxEntity box = new BoxEntity();
            box.AddComponent<DamageComponent>(battleData.damageComponent);
            box.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetBoxCamp();
            box.GetComponent<MoveComponent>().r = 0.7f;
            box.config = Utils.GetRandomInList(mapInfo.boxes);
            SkillUtils.InitBoxSkills(app, box);
            // Attributes must be refreshed from the config and skills before maxHpValue is read.
            // Otherwise current hp would be set from stale values.
            AttributeUtils.RefreshSingleAttribute(box);
            AttributeComponent attribute = box.GetComponent<AttributeComponent>();
            CurrentAttributeComponent curAttr = box.GetComponent<CurrentAttributeComponent>();
            curAttr.hp = attribute.maxHpValue;
            curAttr.commit();
            battleData.entityComponent.AddBox(box);
            battleData.entityComponent.commit();
        }
        // mapInfo is attached only after all props and boxes are built.
        battleData.mapInfo = mapInfo;
    }
    /// <summary>
    /// 创建玩家数据
    /// </summary>
    /// <param name="battleData"></param>
    private void CreatePlayerData(BattleData battleData)
    {
        BattleEntity player = new BattleEntity(battleData);
        player.nick = app.appData.userInfo.nick;
        // A non-zero trial hero replaces the user's chosen role for this battle only.
        int roleId = battleLoadingData.trialHeroID != 0 ? battleLoadingData.trialHeroID : app.appData.userInfo.roldId;
        player.roleConfig = app.configData.roleConfig[roleId];
        player.GetComponent<MoveComponent>().r = player.roleConfig.r;
        player.AddComponent<BulletComponent>(battleData.bulletComponent);
        player.AddComponent<DamageComponent>(battleData.damageComponent);
        player.AddComponent<BattleEntityComponent>(battleData.entityComponent);
        player.AddComponent<CampComponent>(battleData.campComponent);
        player.AddComponent<WarnComponent>(battleData.warnComponent);
        player.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetNewCamp();
        player.roleMotionAction = new RoleMotionAction(battleData, player);
        // appData.roles must hold an entry for roleId, including for a trial hero. Its equipment
        // and weapon are read below.
        RoleInfo info = app.appData.roles.Find(r => r.roleId == roleId);
        List<SkillInfo> skillInfos = info.GetComponent<SkillComponent>().skills;
        //初始化技能
        SkillComponent skillComponent = player.GetComponent<SkillComponent>();
        SkillUtils.InitEntitySkills(app, player);
        //初始手动技能
        for (int i = 0; i < 3; i++)
        {
            // Manual skills sit at indices 2, 3 and 4. Each starts with no cooldown, at level 1 if
            // listed in LockSkillList, else 0.
            SkillInfo skillInfo = skillComponent.getSkillByIndex(i + 2);
            skillInfo.clearCD();
            skillInfo.level = battleLoadingData.LockSkillList.Contains(skillInfo.id) ? 1 : 0;
        }
        // Skills of every equipped item are added to the player. Empty equipment slots (null
        // itemInfo) are skipped.
        for (int i = 0; i < info.equipInfos.Count; i++)
        {
            EquipInfo equipInfo = info.equipInfos[i];
            if (equipInfo.itemInfo != null)
            {
                equipInfo.itemInfo.GetComponent<SkillComponent>().skills.ForEach(skill =>
                {
                    skillComponent.AddSkill(skill);
                });
            }
        }
        skillComponent.commit();
        //英雄形象
        HeroModelComponent heroModel = player.GetComponent<HeroModelComponent>();
        //model
        heroModel.roleConfig = app.configData.roleConfig[player.roleConfig.ID];
        // Equipment slot 0 is read as the weapon and must hold an item.
        heroModel.weaponConfig = info.equipInfos[0].itemInfo.config;
        heroModel.weaponSkinInfo = null;
        // A trial skin takes precedence. Otherwise the skin in use for this weapon type is copied
        // into a new WeaponSkinInfo. If there is none, weaponSkinInfo stays null and no skin
        // skills are added.
        if (battleLoadingData.trialEquipSkin != 0)
        {
            heroModel.weaponSkinInfo = app.appData.weaponSkinData.GetSkinById(app, battleLoadingData.trialEquipSkin);
        }
        else
        {
            WeaponSkinInfo weaponSkin = app.appData.weaponSkinData.GetUsedSkinByType(heroModel.weaponConfig.WeaponType);
            if (weaponSkin != null)
            {
                heroModel.weaponSkinInfo = new WeaponSkinInfo(weaponSkin.config);
            }
        }

        //武器皮肤技能
        InitWeaponSkinSkill(player);

        // Attributes are refreshed after all item and skin skills are added, so InitAttribute
        // reads a max hp that includes them.
        AttributeUtils.RefreshSingleAttribute(player);
        //AI属性
        InitAttribute(battleData, player);
        CurrentAttributeComponent current = player.GetComponent<CurrentAttributeComponent>();
        // InitAttribute gives every entity a random nearby Dan. The player's is overwritten here
        // with the user's real Dan and committed again.
        current.Dan = app.appData.userInfo.Dan;
        current.commit();
        battleData.playerInfo = player;

        PropComponent prop = player.GetComponent<PropComponent>();
        // Gives the player one copy of item 11 as a near-death item, with its skills and the
        // shared damage component.
        ItemInfo itemInfo = ItemUtils.CreateItem(app, 11, 1, 0, 0);
        SkillUtils.InitItemSkills(app, itemInfo);
        itemInfo.AddComponent<DamageComponent>(battleData.damageComponent);
        prop.AddNearDeathItem(itemInfo);
    }
    /// <summary>
    /// 创建敌人数据
    /// </summary>
    /// <param name="battleData"></param>
    protected void CreateEnemyData(BattleData battleData)
    {
        // Career filtering applies only when a career-restricted mode was chosen (AI_Career above
        // None). A config matches when its first listed hero has that career.
        CareerType careerType = GMConfig.AI_Career;
        List<AIConfig> configs;
        if (careerType > CareerType.None)
        {
            // Every config must list the user's current Dan. At least one must match, since one is
            // drawn at random below.
            configs = app.configData.aiConfigs.FindAll((ai) =>
            {
                return ai.Dan.IndexOf(app.appData.userInfo.Dan) >= 0 && app.configData.roleConfig[ai.UseHeros[0]].Career == careerType;
            });
        }
        else
        {
            configs = app.configData.aiConfigs.FindAll((ai) =>
            {
                return ai.Dan.IndexOf(app.appData.userInfo.Dan) >= 0;
            });
        }

        BattleEntity player = new BattleEntity(battleData);
        player.AddComponent<BulletComponent>(battleData.bulletComponent);
        player.AddComponent<DamageComponent>(battleData.damageComponent);
        player.AddComponent<BattleEntityComponent>(battleData.entityComponent);
        player.AddComponent<CampComponent>(battleData.campComponent);
        player.AddComponent<WarnComponent>(battleData.warnComponent);
        // Each enemy gets a fresh camp of its own, so enemies fight each other as well as the
        // player.
        player.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetNewCamp();
        player.roleMotionAction = new RoleMotionAction(battleData, player);
        player.nick = RandomString.GetRandomName();
        //随机出ai的配置信息
        player.aIConfig = Utils.GetRandomInList(configs);
        // The hero is drawn at random from the chosen config's UseHeros. Its config supplies the
        // movement radius and behaviour-tree career.
        int roleId = Utils.GetRandomInList(player.aIConfig.UseHeros);
        player.roleConfig = app.configData.roleConfig[roleId];
        player.GetComponent<MoveComponent>().r = player.roleConfig.r;
        SkillUtils.InitEntitySkills(app, player);
        //初始技能
        InitCareerSkill(player);
        //根据配置表，随机武器和装备
        InitAIEquip(player);
        //武器皮肤
        InitAIWeaponModel(player);
        //技能
        InitAISkill(player);
        //AI属性
        InitAttribute(battleData, player);
        //AI行为树
        InitEnemyBehaviorTree(battleData, player);
    }

    private void CreateMateData(BattleData battleData)
    {
        // Mates are drawn from the boss AI config table, filtered only by the user's Dan.
        List<AIConfig> configs = app.configData.bossAiConfigs.FindAll((ai) =>
        {
            return ai.Dan.IndexOf(app.appData.userInfo.Dan) >= 0;
        });

        BattleEntity player = new BattleEntity(battleData);
        player.AddComponent<BulletComponent>(battleData.bulletComponent);
        player.AddComponent<DamageComponent>(battleData.damageComponent);
        player.AddComponent<BattleEntityComponent>(battleData.entityComponent);
        player.AddComponent<CampComponent>(battleData.campComponent);
        player.AddComponent<WarnComponent>(battleData.warnComponent);
        // Mates share the player's camp, which makes them allies. playerInfo must already be set.
        player.GetComponent<CampElementComponent>().Camp = battleData.playerInfo.GetComponent<CampElementComponent>().Camp;
        player.roleMotionAction = new RoleMotionAction(battleData, player);
        player.nick = RandomString.GetRandomName();
        //随机出ai的配置信息
        player.aIConfig = Utils.GetRandomInList(configs);
        int roleId = Utils.GetRandomInList(player.aIConfig.UseHeros);
        player.roleConfig = app.configData.roleConfig[roleId];
        player.GetComponent<MoveComponent>().r = player.roleConfig.r;
        SkillUtils.InitEntitySkills(app, player);
        //初始技能
        InitCareerSkill(player);
        //根据配置表，随机武器和装备
        InitAIEquip(player);
        //武器皮肤
        InitAIWeaponModel(player);
        //技能
        InitAISkill(player);
        //AI属性
        InitAttribute(battleData, player);
        //AI行为树
        InitMateBehaviorTree(battleData, player);
    }

    private void CreateBossData(BattleData battleData)
    {
        BattleEntity player = new BattleEntity(battleData);
        // The boss is stored on the battle data before setup, and it uses its own boss camp.
        battleData.bossInfo = player;
        player.AddComponent<BulletComponent>(battleData.bulletComponent);
        player.AddComponent<DamageComponent>(battleData.damageComponent);
        player.AddComponent<BattleEntityComponent>(battleData.entityComponent);
        player.AddComponent<CampComponent>(battleData.campComponent);
        player.AddComponent<WarnComponent>(battleData.warnComponent);
        player.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetBossCamp();
        player.roleMotionAction = new RoleMotionAction(battleData, player);
        player.nick = "Boos";
        // gameConfig[75] is a 1-based position in bossAiConfigs. A value of 1 selects index 0.
        int index = app.configData.gameConfig[75].Value - 1;
        //随机出ai的配置信息
        player.aIConfig = app.configData.bossAiConfigs[index];
        // Unlike enemies and mates, the boss skips InitCareerSkill, so its manual-slot levels are
        // not set here.
        int roleId = Utils.GetRandomInList(player.aIConfig.UseHeros);
        player.roleConfig = app.configData.roleConfig[roleId];
        player.GetComponent<MoveComponent>().r = player.roleConfig.r;
        //技能
        SkillUtils.InitEntitySkills(app, player);
        //根据配置表，随机武器和装备
        InitAIEquip(player);
        //武器皮肤
        InitAIWeaponModel(player);
        //技能
        InitAISkill(player);
        //AI属性
        InitAttribute(battleData, player);
        //AI行为树
        InitBossBehaviorTree(battleData, player);
    }

    /// <summary>
    /// 初始化职业技能
    /// </summary>
    /// <returns></returns>
    protected void InitCareerSkill(BattleEntity player)
    {
        // Unlocks manual skills for an AI by weight. Each of the four weights from gameConfig[40]
        // to [43] selects slot 2, 3, 4, or all three.
        SkillComponent skillComponent = player.GetComponent<SkillComponent>();
        List<int> lockSkill = new List<int>();
        List<int> weights = new List<int>();
        weights.Add(app.configData.gameConfig[40].Value);
        weights.Add(app.configData.gameConfig[41].Value);
        weights.Add(app.configData.gameConfig[42].Value);
        weights.Add(app.configData.gameConfig[43].Value);
        // The picked value is compared against the weights in order. If two weights are equal, the
        // earlier branch wins. If none match, no skill is unlocked.
        int value = Utils.GetValueByWeight(weights);
        //根据权重随机取一个技能Index
        if (value == weights[0])
        {
            SkillInfo skillInfo = skillComponent.getSkillByIndex(2);
            lockSkill.Add(skillInfo.id);
        }
        else if (value == weights[1])
        {
            SkillInfo skillInfo = skillComponent.getSkillByIndex(3);
            lockSkill.Add(skillInfo.id);
        }
        else if (value == weights[2])
        {
            SkillInfo skillInfo = skillComponent.getSkillByIndex(4);
            lockSkill.Add(skillInfo.id);
        }
        else if (value == weights[3])
        {
            SkillInfo skillInfo = skillComponent.getSkillByIndex(2);
            lockSkill.Add(skillInfo.id);
            skillInfo = skillComponent.getSkillByIndex(3);
            lockSkill.Add(skillInfo.id);
            skillInfo = skillComponent.getSkillByIndex(4);
            lockSkill.Add(skillInfo.id);
        }
        //装配上的技能
        for (int i = 0; i < 3; i++)
        {
            // The same reset as the player's: each of slots 2 to 4 has its cooldown cleared, then
            // is set to level 1 if chosen, else 0.
            SkillInfo skillInfo = skillComponent.getSkillByIndex(i + 2);
            skillInfo.clearCD();
            skillInfo.level = lockSkill.Contains(skillInfo.id) ? 1 : 0;
        }
    }

    protected void InitAIEquip(BattleEntity player)
    {
        List<ItemConfig> equips = new List<ItemConfig>();
        // The weapon is always added first, so equips[0] is the weapon used for the hero model
        // below.
        int weaponId = Utils.GetRandomInList(player.aIConfig.WeaponList);
        equips.Add(app.configData.itemConfig[weaponId]);
        int count = 0;
        // With GearCount of 4 or more, GearCount - 3 extra jewelry items are drawn. For example,
        // GearCount 5 gives 2. Draws that are not jewelry are discarded and retried, and jewelry
        // may repeat.
        if (player.aIConfig.GearCount >= 4)
        {
            //额外多出的装备数量
            count = player.aIConfig.GearCount + 1 - 4;
            while (count > 0)
            {
                //随机一个装备
                int gearId = Utils.GetRandomInList(player.aIConfig.GearList);
                ItemConfig itemConfig = app.configData.itemConfig[gearId];
                //如果是首饰的话，需要有两个
                if (itemConfig.EquipType == EquipType.Jewelry)
                {
                    equips.Add(itemConfig);
                    count--;
                }
                if (count == 0)
                {
                    break;
                }
            }
        }
        // Then up to 3 more pieces are drawn (GearCount if it is below 4). Each must have an
        // EquipType not yet in equips.
        count = player.aIConfig.GearCount >= 4 ? 3 : player.aIConfig.GearCount;
        while (count > 0)
        {
            //随机一个装备
            int gearId = Utils.GetRandomInList(player.aIConfig.GearList);
            ItemConfig itemConfig = app.configData.itemConfig[gearId];
            //装备不能重复的类型,并且首先不能存在这种类型的装备
            if (equips.Find(equip => equip.EquipType == itemConfig.EquipType) == null)
            {
                equips.Add(itemConfig);
                count--;
            }
        }
        //创建装备
        for (int i = 0; i < equips.Count; i++)
        {
            ItemInfo equip;
            // The weapon is created with level and quality 0. Other gear gets a random level and
            // quality from the config's lists.
            if (equips[i].EquipType == EquipType.Weapon)
            {
                equip = ItemUtils.CreateItem(app, equips[i].ID, 1, 0, 0);
            }
            else
            {
                equip = ItemUtils.CreateItem(app, equips[i].ID, 1, Utils.GetRandomInList(player.aIConfig.GearLevel),
                               Utils.GetRandomInList(player.aIConfig.GearQuality));
            }
            SkillUtils.InitItemSkills(app, equip);
            SkillComponent skillComponent = player.GetComponent<SkillComponent>();
            SkillComponent equipSkillComponent = equip.GetComponent<SkillComponent>();
            for (int j = 0; j < equipSkillComponent.skills.Count; j++)
            {
                skillComponent.AddSkill(equipSkillComponent.skills[j]);
            }
        }
        //英雄形象
        HeroModelComponent heroModel = player.GetComponent<HeroModelComponent>();
        //model
        heroModel.roleConfig = player.roleConfig;
        // Only the hero model records the weapon config. The items contribute to the entity only
        // through the skills added above.
        heroModel.weaponConfig = equips[0];
    }

    protected void InitAIWeaponModel(BattleEntity player)
    {
        // With probability WeaponSkinRate, the AI gets a random skin for its weapon type, taken
        // from the app's skin data.
        HeroModelComponent heroModel = player.GetComponent<HeroModelComponent>();
        heroModel.weaponSkinInfo = null;
        //一定几率武器获得皮肤
        if (Utils.CountRoundRandom(0, 1f) <= player.aIConfig.WeaponSkinRate)
        {
            List<WeaponSkinInfo> weaponSkins;
            if (app.appData.weaponSkinData.weaponSkins.TryGetValue(heroModel.weaponConfig.WeaponType, out weaponSkins) && weaponSkins.Count > 0)
            {
                int skinId = weaponSkins[Utils.CountRoundRandom(0, weaponSkins.Count)].ID;
                // The skin is applied only when its config exists. This guarantees the skinConfigs
                // lookup in InitWeaponSkinSkill succeeds.
                if (app.configData.skinConfigs.ContainsKey(skinId))
                {
                    heroModel.weaponSkinInfo = new WeaponSkinInfo(app.configData.skinConfigs[skinId]);
                }
            }
        }
        //武器皮肤技能
        InitWeaponSkinSkill(player);
    }

    /// <summary>
    /// 为玩家初始化武器皮肤带来的技能
    /// </summary>
    /// <param name="player"></param>
    private void InitWeaponSkinSkill(BattleEntity player)
    {
        HeroModelComponent heroModel = player.GetComponent<HeroModelComponent>();
        // Entities without a skin get no extra skills.
        if (heroModel.weaponSkinInfo != null)
        {
            //皮肤的技能
            WeaponSkinInfo skinInfo = heroModel.weaponSkinInfo;
            SkinConfig skinConfig = app.configData.skinConfigs[skinInfo.ID];
            //技能
            SkillComponent skillComponent = player.GetComponent<SkillComponent>();
            int skillCount = skinConfig.Skills.Count;
            for (int j = 0; j < skillCount; j++)
            {
                // Skills and SkillLevels are parallel lists. Entry j of each forms one skill.
                SkillInfo skillInfo = new SkillInfo(skinConfig.Skills[j], skinConfig.SkillLevels[j]);
                skillInfo.skillConfig = app.configData.skillConfigs[skillInfo.id];
                SkillUtils.InitSkillEffects(app, skillInfo);
                skillComponent.AddSkill(skillInfo);
            }
        }
    }

    protected void InitAISkill(BattleEntity player)
    {
        SkillComponent skillComponent = player.GetComponent<SkillComponent>();
        // Adds the config's fixed skills. Skills[i] is paired with SkillLevels[i], and each gets
        // its config and effects before being added.
        for (int i = 0; i < player.aIConfig.Skills.Count; i++)
        {
            SkillInfo skillInfo = new SkillInfo(player.aIConfig.Skills[i], player.aIConfig.SkillLevels[i]);
            skillInfo.skillConfig = app.configData.skillConfigs[skillInfo.id];
            SkillUtils.InitSkillEffects(app, skillInfo);
            skillComponent.AddSkill(skillInfo);
        }
        // Refreshes attributes so the added skill effects count before InitAttribute reads max hp.
        AttributeUtils.RefreshSingleAttribute(player);
    }

    protected void InitAttribute(BattleData battleData, BattleEntity player)
    {
        AttributeComponent attribute = player.GetComponent<AttributeComponent>();
        CurrentAttributeComponent current = player.GetComponent<CurrentAttributeComponent>();
        // Starts at full hp, level 1 and zero exp. The caller must already have refreshed
        // attributes.
        current.hp = attribute.maxHp.value;
        current.level = 1;
        current.exp = 0;
        //随机生成段位
        int min = Mathf.Max(app.appData.userInfo.Dan - 2, 1);
        int max = Mathf.Min(app.appData.userInfo.Dan + 2, 11);
        current.Dan = Utils.CountRoundRandom(min, max + 1);
        current.commit();
        // Registering in players and setting IsCreateOver mark the entity as fully built.
        battleData.entityComponent.players.Add(player);
        current.IsCreateOver = true;
    }
    protected void InitEnemyBehaviorTree(BattleData battleData, BattleEntity player)
    {
        // Each AI gets its own working data, linking it to itself and the battle. The tree is
        // chosen by the hero's career and entered with that data.
        player.workingData = new AIEntityWorkingData();
        player.workingData.player = player;
        player.workingData.battleData = battleData;
        player.behaviorTree = AIEntityBehaviorTreeFactory.GetBehaviorTree(player.roleConfig.Career);
        player.behaviorTree.Transition(player.workingData);
    }
    private void InitBossBehaviorTree(BattleData battleData, BattleEntity player)
    {
        player.workingData = new AIEntityWorkingData();
        player.workingData.player = player;
        player.workingData.battleData = battleData;
        // Boss working data also stores the values of gameConfig[70] to [72] for manual slots 2, 3
        // and 4.
        player.workingData.skillOpenTimes[2] = app.configData.gameConfig[70].Value;
        player.workingData.skillOpenTimes[3] = app.configData.gameConfig[71].Value;
        player.workingData.skillOpenTimes[4] = app.configData.gameConfig[72].Value;
        player.behaviorTree = BossEntityBehaviorTreeFactory.GetBehaviorTree(player.roleConfig.Career);
        player.behaviorTree.Transition(player.workingData);
    }

    private void InitMateBehaviorTree(BattleData battleData, BattleEntity player)
    {
        player.workingData = new AIEntityWorkingData();
        player.workingData.player = player;
        player.workingData.battleData = battleData;
        // Mates get a box-search range of 15 in addition to the common working data.
        player.workingData.MateFindBoxRange = 15;
        player.behaviorTree = MateEntityBehaviorTreeFactory.GetBehaviorTree(player.roleConfig.Career);
        player.behaviorTree.Transition(player.workingData);
    }
}
