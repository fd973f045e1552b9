/*
 * Drives the boss battle result screen. DoStart builds one row per damage statistics entry, shows
 * the player's own rank reward and sends a rank-based tracking value. If the player has drops, it
 * first opens the plunder screen, whose close fires start-result-action and makes the rows flash.
 * Otherwise the flash starts at once. The button sends GetBossRusultCmd, and when it resolves, a
 * reward popup is shown whose handler returns to the lobby, and this system is removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossRusultMediator : BaseMediator
{
    public RectTransform Content;
    public GameObject ItemPrefab;

    private BattleData battleData;

    public Image box;
    public Text boxCount;

    public Image fragmentBg;
    public Image fragmentIcon;
    public Text fragmentCount;
    
    public Button btn;

    private DamageStatisticSelementComponent damageStatisticSelement;

    private FightUIData fightUIData;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        fightUIData = (FightUIData)stage.GetBean<FightUISystem>().systemData;
        // The plunder screen fires this event through the shared FightUIData when it closes.
        fightUIData.regist("start-result-action", StartAction);

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        damageStatisticSelement = battleData.playerInfo.GetComponent<DamageStatisticSelementComponent>();

        // Example: rank 3 sends "51007".
        app.cpsSystem.ExtraRequest((51004 + damageStatisticSelement.Rank).ToString(), "1");

        app.touchSystem.Regist(btn, GetReward);
        UpdateList();
        UpdateMyReward();

        // With drops, the flash waits for the plunder screen to close and fire the event.
        if (battleData.playerInfo.drops.Count > 0)
        {
            stage.AddSystem(new BattleResultPlunderSystem());
        }
        else
        {
            StartAction(null);
        }

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        fightUIData.unregist("start-result-action", StartAction);
        Destroy(gameObject);
        return base.DoStop();
    }

    void OnCloseClick()
    {
        stage.RemoveBean(system);
    }

    void UpdateList()
    {
        // Detaches any existing children of the list before new rows are added.
        Content.DetachChildren();
        var damageStatistics = battleData.damageStatisticComponent.damageStatistic;
        for (int i = 0; i < damageStatistics.Length; i++)
        {
            var item = Instantiate(ItemPrefab).GetComponent<BossRusultItemMediator>();
            // Each row is registered with this system before SetData; SetData reads the battleData
            // that the row's DoInit assigns.
            system.AddMediator(item);
            item.SetData(damageStatistics[i]);

            item.transform.SetParent(Content);
            item.transform.localScale = Vector3.one;
        }
    }

    void StartAction(object[] obj)
    {
        for (int i = Content.childCount, j = 0; j < i; j++)
        {
            var mediator = Content.GetChild(j).GetComponent<BossRusultItemMediator>();
            if (mediator != null)
            {
                // Rows flash one after another, 0.1 seconds apart. Example: row 0 at 0s, row 3 at
                // 0.3s.
                mediator.DoAction(j * 0.1f);
            }
        }
    }

    void UpdateMyReward()
    {
        int rank_index = damageStatisticSelement.Rank;
        // Uses the same rank-keyed config as the rows: index 0 is the box and index 1 is the
        // fragment.
        var rewards = app.configData.bossRankConfigs[rank_index].Rewards;
        var nums = app.configData.bossRankConfigs[rank_index].Nums;

        var temp = app.configData.itemConfig[rewards[0]];
        box.overrideSprite = app.assetSystem.LoadItemIconAsset(temp.Icon);
        boxCount.text = nums[0].ToString();

        temp = app.configData.itemConfig[rewards[1]];
        fragmentBg.overrideSprite = app.assetSystem.LoadItemQualityBgAsset(temp.Quality);
        fragmentIcon.overrideSprite = app.assetSystem.LoadItemIconAsset(temp.Icon);
        fragmentCount.text = nums[1].ToString();
    }

    void GetReward()
    {
        new GetBossRusultCmd(app)
            .Send(damageStatisticSelement)
            .Then((object rewardData) =>
            {
                (rewardData as RewardData).hander = () =>
                {
                    LobbyStageData lobbyStageData = new LobbyStageData()
                    {
                        isBattleFailed = !battleData.IsWin()
                    };
                    app.RunWithStage(new LobbyStage(), lobbyStageData);
                };
                stage.AddSystem(new RewardSystem(rewardData as RewardData));
                // The reward system is added before this result system is removed.
                stage.RemoveBean(system);
            });
    }
}
