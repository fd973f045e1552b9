/*
 * Leaderboard screen. DoInit builds 20 row views, labels the counter column for the active board
 * type, and wires the close button, the reward button and three career toggles. DoStart switches
 * on the toggle for the current role's career, which runs the careerType setter. That setter fills
 * the rows from the active board for that career, moves the OnRewardChange listener to the
 * player's row and draws the footer once. DoStop unregisters the listener and destroys the view.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class RankMediator : BaseMediator
{
    [SerializeField] private CurrencyViewMediator currenctMediator;
    [SerializeField] private RectTransform adapter;
    [SerializeField] private Button btnClose;
    [SerializeField] private GameObject preItem;
    [SerializeField] private GameObject content;
    [SerializeField] private Toggle toggle1;
    [SerializeField] private Toggle toggle2;
    [SerializeField] private Toggle toggle3;

    [SerializeField] private Image SelfRankIcon;
    [SerializeField] private Text SelfRankTxt;
    [SerializeField] private Text SelfCount;
    
    [SerializeField] private Text SelfDiamond;
    [SerializeField] private Text SelfFragment;
    [SerializeField] private Image SelfFragmentQuality;
    [SerializeField] private Image SelfFragmentIcon;
    [SerializeField] private Image FragmentIcon;
    [SerializeField] private GameObject SelfReward;

    [SerializeField] private Image FragmentQuality_Default;
    [SerializeField] private Image FragmentIcon_Default;
    [SerializeField] private Text RankReward;

    [SerializeField] private Button BtnReward;
    [SerializeField] private Text CountName;
    [SerializeField] private Text LastRewardTxt;
    [SerializeField] private Image LastReward;
    private readonly List<RankItemMediator> mediators = new List<RankItemMediator>();

    /// <summary>
    /// Write-only. Each assignment rebinds the whole view. The old row's listener is removed first
    /// so a previous career's row stops redrawing the footer.
    /// </summary>
    private CareerType careerType
    {
        set
        {
            if (currentRankInfo != null)
            {
                currentRankInfo.unregist(RankInfo.REWARD_CHANGE, OnRewardChange);
            }

            currentRankInfo = null;
            var list = app.appData.rankData.rankByType[app.appData.rankData.RankType][value];

            // The player's row is the one without an AI config. It is null if the board has no
            // such row.
            currentRankInfo = list.Find(r => r.config == null);
            // Filling stops at mediators.Count, which is 20. A list shorter than 20 throws, and
            // rows past the 20th are not shown.
            for (var i = 0; i < mediators.Count; i++)
            {
                mediators[i].setData(list[i]);
                if (i==0)
                {
                    // list[0] is the top-ranked row because ResetRankDataCmd sorted and numbered
                    // each list. Its preview reward feeds the default prize display.
                    defaultRankInfo = list[i];
                }
            }

            if (currentRankInfo != null)
            {
                currentRankInfo.regist(RankInfo.REWARD_CHANGE, OnRewardChange);
            }

            // Called with null args to draw the footer straight away. OnRewardChange dereferences
            // currentRankInfo, so a player row must exist.
            OnRewardChange(null);
        }
    }

    private RoleInfo currentRole;
    private RankInfo currentRankInfo;
    private RankInfo defaultRankInfo;

    public override IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        // Unparents any rows placed in the prefab so that only the 20 rows created below sit under
        // content.
        content.transform.DetachChildren();
        for (var i = 0; i < 20; i++)
        {
            var temp = Instantiate(preItem, content.transform).GetComponent<RankItemMediator>();
            system.AddMediator(temp);
            mediators.Add(temp);
            temp.transform.localScale = Vector3.one;
        }

        system.AddMediator(currenctMediator);
        // The column label is chosen once at init from the active board type.
        if (app.appData.rankData.RankType == RankType.Kill)
        {
            CountName.text = "击杀数";
        }
        else
        {
            CountName.text = "吃鸡数";
        }
        app.touchSystem.Regist(btnClose, onCloseClick);
        app.touchSystem.Regist(BtnReward, OnRewardClick);
        // onValueChanged fires for both on and off. Only the toggle being turned on rebinds, so a
        // tab switch rebinds once.
        toggle1.onValueChanged.AddListener(v =>
        {
            if (v)
            {
                careerType = CareerType.Warrior;
            }
        });
        toggle2.onValueChanged.AddListener(v =>
        {
            if (v)
            {
                careerType = CareerType.Archer;
            }
        });
        toggle3.onValueChanged.AddListener(v =>
        {
            if (v)
            {
                careerType = CareerType.Wizard;
            }
        });
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Finds the role whose id matches userInfo.roldId and opens the tab for its career.
        // Setting isOn raises onValueChanged only on a real change, so a toggle that is already on
        // runs no setter.
        currentRole = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        switch (currentRole.config.Career)
        {
            case CareerType.Warrior:
                toggle1.isOn = true;
                break;
            case CareerType.Archer:
                toggle2.isOn = true;
                break;
            case CareerType.Wizard:
                toggle3.isOn = true;
                break;
        }
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        if (currentRankInfo != null)
        {
            currentRankInfo.unregist(RankInfo.REWARD_CHANGE, OnRewardChange);
        }
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnRewardChange(object[] args)
    {
        SelfRankIcon.gameObject.SetActive(currentRankInfo.Rank <= 3);
        if (currentRankInfo.Rank <= 3)
        {
            SelfRankIcon.sprite = app.assetSystem.loadRankAsset("no" + currentRankInfo.Rank);
            SelfRankTxt.gameObject.SetActive(false);
        }
        else
        {
            SelfRankIcon.gameObject.SetActive(false);
            SelfRankTxt.gameObject.SetActive(true);
            if (currentRankInfo.Rank > 20)
            {
                SelfRankTxt.text = "无排名";
            }
            else
            {
                SelfRankTxt.text = currentRankInfo.Rank.ToString();
            }
        }

        if (app.appData.rankData.RankType == RankType.Kill)
        {
            SelfCount.text = currentRankInfo.KillCount.ToString();
        }
        else
        {
            SelfCount.text = currentRankInfo.WinCount.ToString();
        }

        RankRewardConfig rewardConfig;
        // A non-zero LastRewardId means a settled reward from the previous period is waiting. It
        // is shown in place of the current preview.
        if (currentRankInfo.LastRewardId != 0)
        {
            rewardConfig = app.configData.rankRewardConfigs.Find(r => r.ID == currentRankInfo.LastRewardId);
        }
        else
        {
            rewardConfig = app.configData.rankRewardConfigs.Find(r => r.ID == currentRankInfo.PreviewReward);
        }

        if (rewardConfig == null)
        {
            SelfReward.gameObject.SetActive(false);
        }
        else
        {
            SelfReward.gameObject.SetActive(true);
            SelfDiamond.text = rewardConfig.Nums[0].ToString();
            if (rewardConfig.Rewards.Count > 1)
            {
                var itemConfig = app.configData.itemConfig[rewardConfig.Rewards[1]];
                SelfFragment.text = rewardConfig.Nums[1].ToString();
                SelfFragmentQuality.sprite = app.assetSystem.LoadItemQualityBgAsset(itemConfig.Quality);
                SelfFragmentIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
                SelfFragmentQuality.gameObject.SetActive(true);
                SelfFragmentIcon.gameObject.SetActive(true);
                FragmentIcon.gameObject.SetActive(true);
            }
            else
            {
                SelfFragment.text = "";
                SelfFragmentQuality.gameObject.SetActive(false);
                SelfFragmentIcon.gameObject.SetActive(false);
                FragmentIcon.gameObject.SetActive(false);
            }
        }

        // The claim button appears only when a settled reward exists. In that case rewardConfig
        // was found by LastRewardId above.
        BtnReward.gameObject.SetActive(currentRankInfo.LastRewardId!=0);
        if (BtnReward.gameObject.activeSelf)
        {
            // Settled ranks 1 to 3 show a corner badge sprite, for example "jiaobiao_no2". Lower
            // ranks show the rank number as text.
            if (rewardConfig.Rank <= 3)
            {
                LastReward.gameObject.SetActive(true);
                LastRewardTxt.gameObject.SetActive(false);
                LastReward.sprite = app.assetSystem.loadRankAsset("jiaobiao_no"+rewardConfig.Rank);
            }
            else
            {
                LastReward.gameObject.SetActive(false);
                LastRewardTxt.gameObject.SetActive(true);
                LastRewardTxt.text = "第" + rewardConfig.Rank + "名";
            }
        }
        else
        {
            LastReward.gameObject.SetActive(false);
            LastRewardTxt.gameObject.SetActive(false);
        }

        // The default prize uses the top row's preview reward and reads Rewards[1], so that config
        // needs at least two reward entries.
        rewardConfig = app.configData.rankRewardConfigs.Find(r => r.ID == defaultRankInfo.PreviewReward);
        var defaultItemConfig = app.configData.itemConfig[rewardConfig.Rewards[1]];
        RankReward.text = defaultItemConfig.Name;
        FragmentQuality_Default.sprite = app.assetSystem.LoadItemQualityBgAsset(defaultItemConfig.Quality);
        FragmentIcon_Default.sprite = app.assetSystem.LoadItemIconAsset(defaultItemConfig.Icon);

    }

    private void onCloseClick()
    {
        // Closing removes this view's owning system from the stage.
        stage.RemoveBean(system);
    }

    private void OnRewardClick()
    {
        // Claiming needs a settled reward. Without one, a tip says settlement time has not come
        // yet.
        if (currentRankInfo.LastRewardId!=0)
        {
            // When the claim resolves, the diamond effect plays from the button's position and
            // userInfo is committed.
            new GetRankRewardCmd(app).Send(currentRankInfo).Then(v =>
            {
                app.appData.userInfo.ShowDiamondEffect(BtnReward.transform.position);
                app.appData.userInfo.commit();
            });
        }
        else
        {
            app.tipsSystem.Show("还未到结算时间！");
        }
    }
}
