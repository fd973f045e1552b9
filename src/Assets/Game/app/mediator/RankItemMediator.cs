/*
 * View for one leaderboard row, filled by RankMediator through setData. The row picks its
 * background, shows a medal sprite for ranks 1 to 3 or a number otherwise, and shows the counter
 * that matches the active board type. It also draws the preview reward's diamond count and an
 * optional item. DoStop destroys the row's GameObject.
 */
using System;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class RankItemMediator : BaseMediator
{
    [SerializeField] private Image Bg;
    [SerializeField] private Image RankIcon;
    [SerializeField] private Text RankTxt;
    [SerializeField] private Text RoleName;
    [SerializeField] private Text Count;
    
    [SerializeField] private Text Diamond;
    [SerializeField] private Text Fragment;
    [SerializeField] private Image FragmentQuality;
    [SerializeField] private Image FragmentIcon;
    
    [SerializeField] private Image Icon;
    [SerializeField] private GameObject Reward;


    public override IPromise DoInit()
    {
        return base.DoInit();
    }

    public void setData(RankInfo data)
    {
        // Only the player's row has a null config, so it alone gets the "tiao_xuan" background,
        // and AI rows get "tiao_weixuan".
        Bg.sprite = data.config == null
            ? app.assetSystem.loadRankAsset("tiao_xuan")
            : app.assetSystem.loadRankAsset("tiao_weixuan");
        RankIcon.gameObject.SetActive(data.Rank <= 3);
        if (data.Rank <= 3)
        {
            // The medal sprite name is built from the rank: rank 2 loads "no2".
            RankIcon.sprite = app.assetSystem.loadRankAsset("no" + data.Rank);
            RankTxt.gameObject.SetActive(false);
        }
        else
        {
            // Ranks above 20 fall outside the 20 shown rows and get a no-ranking label instead of
            // a number.
            if (data.Rank > 20)
            {
                RankTxt.text = "无排名";
            }
            else
            {
                RankTxt.text = data.Rank.ToString();
            }

            RankIcon.gameObject.SetActive(false);
        }
        RoleName.text = data.Name;
        if (app.appData.rankData.RankType == RankType.Kill)
        {
            Count.text = data.KillCount.ToString();
        }
        else
        {
            Count.text = data.WinCount.ToString();

        }
        var rewardConfig = app.configData.rankRewardConfigs.Find(r => r.ID == data.PreviewReward);
        if (rewardConfig==null)
        {
            Reward.gameObject.SetActive(false);
        }
        else
        {
            Reward.gameObject.SetActive(true);
            // Nums[0] is shown as diamonds. A second Rewards entry is looked up in itemConfig and
            // shown with amount Nums[1].
            Diamond.text = rewardConfig.Nums[0].ToString();
            if (rewardConfig.Rewards.Count>1)
            {
                var itemConfig = app.configData.itemConfig[rewardConfig.Rewards[1]];
                Fragment.text = rewardConfig.Nums[1].ToString();
                FragmentQuality.sprite = app.assetSystem.LoadItemQualityBgAsset(itemConfig.Quality);
                FragmentIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
                FragmentQuality.gameObject.SetActive(true);
                FragmentIcon.gameObject.SetActive(true);
                Icon.gameObject.SetActive(true);
            }
            else
            {
                Fragment.text = "";
                FragmentQuality.gameObject.SetActive(false);
                FragmentIcon.gameObject.SetActive(false);
                Icon.gameObject.SetActive(false);
            }
        }
    }


    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }
}
