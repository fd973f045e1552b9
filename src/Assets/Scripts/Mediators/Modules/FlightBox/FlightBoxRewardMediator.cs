/*
 * Rolls the rewards for one opening of the flight box, shows them in a fixed list of slots, and
 * grants them if the player finishes a rewarded ad. DoInit picks one of three box item ids in
 * rotation from local storage and rolls one weighted entry for each box id in that item's Param
 * list. The results go into rewardsInfos, which both the display loop and BtnReceiveClick read.
 * Receiving credits coins, diamonds, equipment, stackable items or roles, then commits and saves
 * user and item data. Either button removes this mediator, and DoStop destroys its GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;
using UnityEngine.EventSystems;

public class FlightBoxRewardMediator : BaseMediator
{
    [SerializeField] GameObject GoldItem;
    [SerializeField] GameObject DiamondItem;
    [SerializeField] private Button BtnReceive;
    [SerializeField] private Button BtnClose;
    [SerializeField] private List<FlightBoxRewardItemMediator> rewards;
    List<RewardInfo> rewardsInfos = new List<RewardInfo>();
    /// <summary>
    /// Box item id chosen by the rotation; stays 0 when the stored index is outside 0 to 2.
    /// </summary>
    int rewardItemId;


    public override RSG.IPromise DoInit()
    {
        app.touchSystem.Regist(BtnReceive, BtnReceiveClick);
        app.touchSystem.Regist(BtnClose, BtnCloseClick);
        // The stored index rotates the box type: 0 gives 1011, 1 gives 1012 and 2 gives 1013, and
        // the next opening uses the next index.
        int currIndex = app.localStorageSystem.GetInt("flight_box_time", 0);
        switch (currIndex)
        {
            case 0:
                rewardItemId = 1011;
                break;
            case 1:
                rewardItemId = 1012;
                break;
            case 2:
                rewardItemId = 1013;
                break;
            default:
                break;
        }
        // Advancing and wrapping before saving gives the sequence 0,1,2,0 across openings, even
        // when the panel is closed without receiving. An out-of-range value such as 5 leaves
        // rewardItemId at 0 and is saved back as (5+1)%3 = 0.
        currIndex++;
        currIndex %= 3;
        app.localStorageSystem.SetInt("flight_box_time", currIndex);

        // Each value in Param is a box id, and each box contributes at most one reward, so there
        // are at most Param.Count rewards.
        ItemConfig config = app.configData.itemConfig[rewardItemId];
        for (int i = 0; i < config.Param.Count; i++)
        {
            // Only entries with an empty LevelRange, or whose LevelRange contains the player's
            // current level, take part in the weighted pick.
            BoxConfig boxItem = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[config.Param[i]].FindAll(box => box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));
            // A roll that yields ItemId 0 adds no reward, so the list can be shorter than Param.
            if (boxItem.ItemId != 0)
            {
                RewardInfo reward = new RewardInfo();
                reward.ItemId = boxItem.ItemId;
                reward.Count = boxItem.ItemNum;
                reward.Level = boxItem.Level;
                reward.Quality = boxItem.Quality;
                // ItemId 666 ignores the configured ItemNum; its Count is derived from the current
                // merge price instead.
                if (reward.ItemId == 666)
                {
                    // The reference item is config 10000 + (MergeLevel - 2), with the offset
                    // clamped to at least 1, so a MergeLevel of 3 or below uses 10001.
                    int tmepMergeLevel = app.appData.mergeData.MergeLevel - 2;
                    tmepMergeLevel = tmepMergeLevel >= 1 ? tmepMergeLevel : 1;
                    ItemConfig item = app.configData.itemConfig[10000 + tmepMergeLevel];
                    BigInteger sellPrice = app.appData.mergeData.GetCurrentPrice(item.ID, item.Gold);
                    // The arithmetic is integer arithmetic on BigInteger: with MergeLevel 10 and a
                    // price of 500, (500*90*2 + 1000) / 100 = 910.
                    sellPrice = sellPrice*(100- app.appData.mergeData.MergeLevel)*2+ 1000;
                    sellPrice /= 100;
                    reward.Count = sellPrice;
                }
                    
                rewardsInfos.Add(reward);
            }
        }
        // Slots are filled in reward order, and any slot past the last reward is hidden.
        for (int i = 0; i < rewards.Count; i++)
        {
            if (i < rewardsInfos.Count)
            {
                // The id is looked up in item configs first and then in role configs; an id found
                // in neither leaves the slot untouched.
                if (app.configData.itemConfig.ContainsKey(rewardsInfos[i].ItemId))
                {
                    ItemConfig itemConfig = app.configData.itemConfig[rewardsInfos[i].ItemId];
                    rewards[i].ImgIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
                    // rare is reset here and turned back on only for equipment rolled from box
                    // 1011.
                    rewards[i].rare.SetActive(false);
                    switch (itemConfig.Type)
                    {
                        // Coin, Diamond, Fragment, Lottery_Card and Skill_All_Card share one
                        // branch: the slot shows the formatted count and hides the quality art and
                        // level text.
                        case ItemType.Coin:
                        case ItemType.Diamond:
                        case ItemType.Fragment:

                        case ItemType.Lottery_Card:
                        case ItemType.Skill_All_Card:
                            rewards[i].TextNum.text = BigNumUtils.ToString(rewardsInfos[i].Count, 2);
                            rewards[i].QualityBg.gameObject.SetActive(false);
                            rewards[i].ImgQuality.gameObject.SetActive(false);
                            rewards[i].lvTxt.gameObject.SetActive(false);
                            break;
                        // Equipment shows its level and quality art instead of a count and
                        // background.
                        case ItemType.Equip:
                            rewards[i].ImgBg.gameObject.SetActive(false);
                            rewards[i].TextNum.gameObject.SetActive(false);

                            rewards[i].lvTxt.text = rewardsInfos[i].Level+"级";
                            rewards[i].QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset(rewardsInfos[i].Quality);
                            rewards[i].ImgQuality.sprite = app.assetSystem.LoadItemQualityAsset(rewardsInfos[i].Quality);
                            rewards[i].rare.SetActive(rewardItemId == 1011);
                            break;
                        // Other item types only get the icon set above.
                        default:
                            break;
                    }

                }
                else if (app.configData.roleConfig.ContainsKey(rewardsInfos[i].ItemId))
                {
                    // Role rewards show the role icon on ImgBg and hide every other widget of the
                    // slot.
                    RoleConfig roleConfig = app.configData.roleConfig[rewardsInfos[i].ItemId];
                    rewards[i].ImgBg.sprite = app.assetSystem.LoadRoleIconAsset(roleConfig.Icon);
                    rewards[i].TextNum.gameObject.SetActive(false);
                    rewards[i].QualityBg.gameObject.SetActive(false);
                    rewards[i].ImgQuality.gameObject.SetActive(false);
                    rewards[i].lvTxt.gameObject.SetActive(false);
                    rewards[i].ImgIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                rewards[i].gameObject.SetActive(false);
            }

        }


        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }


    public override RSG.IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }
    void BtnReceiveClick()
    {
        // Rewards are granted only inside the ad callback and only when isOver is true; the panel
        // is removed in either case.
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if(isOver)
            {
                app.cpsSystem.ExtraRequest("100017", "1");
                for (int i = 0; i < rewardsInfos.Count; i++)
                {
                    if (app.configData.itemConfig.ContainsKey(rewardsInfos[i].ItemId))
                    {
                        ItemInfo item = null; ;
                        ItemConfig itemConfig = app.configData.itemConfig[rewardsInfos[i].ItemId];
                        switch (itemConfig.Type)
                        {
                            case ItemType.Coin:
                                // Coins are stored as a decimal string, so they are parsed to
                                // BigInteger, increased and written back as a string.
                                app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + rewardsInfos[i].Count).ToString();
                                // The fly-out effect starts at GoldItem for the first reward and
                                // at DiamondItem for every later one, whatever the currency.
                                if (i == 0)
                                {
                                    app.appData.userInfo.ShowCoinEffect(GoldItem.transform.position);
                                }
                                else
                                {
                                    app.appData.userInfo.ShowCoinEffect(DiamondItem.transform.position);
                                }
                                break;
                            case ItemType.Diamond:
                                // Diamonds are held as an int, so the BigInteger count is cast
                                // down.
                                app.appData.userInfo.diamonds += (int)rewardsInfos[i].Count;
                                if (i == 0)
                                {
                                    app.appData.userInfo.ShowDiamondEffect(GoldItem.transform.position);
                                }
                                else
                                {
                                    app.appData.userInfo.ShowDiamondEffect(DiamondItem.transform.position);
                                }
                                app.appData.userInfo.commit();
                                break;
                            case ItemType.Equip:
                                // A weapon whose config id is already in the inventory is dropped;
                                // other equipment is added as a new item.
                                if (itemConfig.EquipType == EquipType.Weapon && app.appData.itemData.items.Find(info => info.config.ID == itemConfig.ID) != null)
                                {
                                    break;
                                }

                                // New equipment gets its skills and attributes built before it
                                // joins the inventory, then counts once toward the Daily_Equip
                                // task at its quality.
                                item = ItemUtils.CreateItem(app,
                                    rewardsInfos[i].ItemId, 
                                    (int)rewardsInfos[i].Count, 
                                    rewardsInfos[i].Level, 
                                    rewardsInfos[i].Quality);
                                SkillUtils.InitItemSkills(app, item);
                                AttributeUtils.RefreshSingleAttribute(item);
                                app.appData.itemData.AddItem(item);
                                new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Equip, item.quality, 1);
                                break;
                            // Any other item type stacks onto an existing item with the same
                            // config id, or is created when none exists.
                            default:
                                item = app.appData.itemData.GetItemByConfigId(itemConfig.ID);
                                if (item != null)
                                {
                                    item.count += (int)rewardsInfos[i].Count;
                                }
                                else
                                {
                                    item = ItemUtils.CreateItem(app, rewardsInfos[i].ItemId, (int)rewardsInfos[i].Count, rewardsInfos[i].Level, rewardsInfos[i].Quality);
                                    app.appData.itemData.AddItem(item);
                                }
                                break;
                        }
                    }
                    else if (app.configData.roleConfig.ContainsKey(rewardsInfos[i].ItemId))
                    {
                        // Granting a role raises its status to at least 2; a role already above 2
                        // keeps its status.
                        RoleInfo roleInfo = app.appData.roles.Find(info => info.roleId == rewardsInfos[i].ItemId);
                        roleInfo.status = Mathf.Max(roleInfo.status, 2);
                        roleInfo.commit();
                        new SaveRoleInfoCmd(app).Send();
                    }



                }
                // User and item data are committed and saved once after the loop rather than for
                // each reward.
                app.appData.userInfo.commit();
                app.appData.itemData.ItemChange();
                app.appData.itemData.commit();
                new SaveItemInfoCmd(app).Send();
                new SaveUserInfoCmd(app).Send();
            }
            // Skips the removal when the close button no longer exists, as happens when the panel
            // was torn down while the ad played.
            if (!BtnClose.IsDestroyed())
            {
                system.RemoveBean(this);
            }
        });    
    }

    void BtnCloseClick()
    {
        // Closing grants nothing; the rotation index was already advanced in DoInit.
        system.RemoveBean(this);
    }

}
