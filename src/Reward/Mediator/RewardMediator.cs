/*
 * Shows a reward popup for the items, coins, diamonds and heroes in the shared RewardData, either
 * at once or after a short chest-opening animation, and grants them when a claim button is
 * pressed. DoInit wires the buttons, DoStart picks the reveal path, and ShowReward builds one
 * RewardItemMediator cell per shown entry. The two claim handlers write the rewards into app data,
 * persist them, and close the system once the user save resolves. The double claim runs only after
 * a rewarded video finishes and grants twice the amounts, except that heroes are granted once.
 * DoStop destroys the view and then calls the optional completion callback.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;


public class RewardMediator : BaseMediator
{
    /// <summary>
    /// Prefab for one reward cell; each shown entry gets its own instance under RewardContent.
    /// </summary>
    public GameObject RewardItem;
    public GameObject RewardContent;
    public GameObject BoxAniParent;
    public GameObject RewardParent;

    public Image BoxIcon;
    public Image BoxMask;

    public Button BtnReward;
    public Button txtBtn;
    public Button BtnThird;
    /// <summary>
    /// Container for the ad-backed double-claim option; it is visible for every reward except a
    /// lone hero.
    /// </summary>
    public GameObject thirdContent;

    [SerializeField]
    private Text TitleTxt;
    private RewardData rewardData;
    /// <summary>
    /// Reads the RewardData before any button can fire, since every handler depends on it.
    /// BtnReward and txtBtn both run the normal claim, and BtnThird runs the ad-backed double
    /// claim.
    /// </summary>
    public override RSG.IPromise DoInit()
    {
        rewardData = systemData as RewardData;
        app.touchSystem.Regist(BtnReward, OnRewardClick);
        app.touchSystem.Regist(txtBtn, OnRewardClick);
        app.touchSystem.Regist(BtnThird, OnDoubleClick);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        // Both panels start hidden so that only the chosen path becomes visible.
        BoxAniParent.SetActive(false);
        RewardParent.SetActive(false);
        // A getType of 0 skips the chest; any other value plays the box reveal first.
        if (rewardData.getType == 0)
        {
            ShowReward();
        }
        else
        {
            // The box sprite and its mask share boxType as an asset name, and the mask adds a
            // "_mask" suffix.
            BoxIcon.sprite = app.assetSystem.LoadRewardSpriteAsset(rewardData.boxType.ToString());
            BoxMask.sprite = app.assetSystem.LoadRewardSpriteAsset(rewardData.boxType + "_mask");
            // After 1.5 seconds the box is hidden and the reward list replaces it.
            app.updateSystem.regist(new DelayAction(1.5f, () => { OnAnimationEventHandler(); }));
            BoxAniParent.SetActive(true);
            app.audioSystem.PlaySound("reward");
        }
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        // Unity defers Destroy to the end of the frame, so the callback below still runs.
        Destroy(this.gameObject);
        if (rewardData.hander != null)
        {
            rewardData.hander();
        }
        return base.DoStop();
    }

    private void OnAnimationEventHandler()
    {
        BoxAniParent.SetActive(false);
        ShowReward();
    }

    private void ShowReward()
    {
        // coin and diamond total every coin and diamond entry, while the two flags let only the
        // first entry of each kind into showList.
        BigInteger coin = 0;
        int diamond = 0;
        int coinShowFlag = 0;
        int diamondShowFlag = 0;
        RewardParent.SetActive(true);
        List<RewardInfo> showList = new List<RewardInfo>();
        // By default the double-claim panel is shown and the single claim button is hidden; the
        // lone-hero case reverses this.
        thirdContent.SetActive(true);
        BtnReward.gameObject.SetActive(false);
        // A reward made of one hero gets a single cell, a title chosen by rewardType (1 versus any
        // other value), and only the normal claim.
        if (rewardData.rewardList.Count == 1 && app.configData.roleConfig.ContainsKey(rewardData.rewardList[0].ItemId))
        {
            thirdContent.SetActive(false);
            BtnReward.gameObject.SetActive(true);
            TitleTxt.text = rewardData.rewardType == 1 ? "恭喜获得" : "解锁英雄";
            var go = Instantiate(RewardItem, RewardContent.transform).GetComponent<RewardItemMediator>();
            system.AddMediator(go);
            go.SetData(rewardData.rewardList[0]);
            return;
        }
        for (int i = 0; i < rewardData.rewardList.Count; i++)
        {
            // Hero entries are always listed on their own and skip the item config lookup.
            if (app.configData.roleConfig.ContainsKey(rewardData.rewardList[i].ItemId))
            {
                showList.Add(rewardData.rewardList[i]);
                continue;
            }
            // Every non-hero id must be in itemConfig, or the indexer throws.
            ItemConfig itemConfig = app.configData.itemConfig[rewardData.rewardList[i].ItemId];
            if (itemConfig.Type == ItemType.Coin)
            {
                // Example: coin 100, coin 50, diamond 5 and one sword give showList [first coin,
                // diamond, sword], with coin at 150 and diamond at 5.
                coin += rewardData.rewardList[i].Count;
                if (coinShowFlag == 0)
                {
                    showList.Add(rewardData.rewardList[i]);
                    coinShowFlag++;
                }
            }
            else if (itemConfig.Type == ItemType.Diamond)
            {
                // The explicit BigInteger-to-int cast throws an OverflowException if a count does
                // not fit in an int.
                diamond += (int)rewardData.rewardList[i].Count;
                if (diamondShowFlag == 0)
                {
                    showList.Add(rewardData.rewardList[i]);
                    diamondShowFlag++;
                }
            }
            else
            {
                showList.Add(rewardData.rewardList[i]);
            }
        }
        // With 16 or more cells, the content's pivot moves to its top centre so the list is placed
        // from its top edge.
        if (showList.Count >= 16)
        {
            RewardContent.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
        }
        for (int i = 0; i < showList.Count; i++)
        {
            // A fresh RewardInfo is built for each cell, so the merged totals never overwrite the
            // entries in rewardData.
            RewardInfo nowShowData = new RewardInfo();
            nowShowData.Count = showList[i].Count;
            if (!app.configData.roleConfig.ContainsKey(showList[i].ItemId))
            {
                ItemConfig itemConfig = app.configData.itemConfig[showList[i].ItemId];
                if (itemConfig.Type == ItemType.Coin)
                {
                    // The single coin cell and the single diamond cell show the summed totals
                    // rather than their own counts.
                    nowShowData.Count = coin;
                }
                if (itemConfig.Type == ItemType.Diamond)
                {
                    nowShowData.Count = diamond;
                }
            }
            nowShowData.Quality = showList[i].Quality;
            nowShowData.Level = showList[i].Level;
            nowShowData.ItemId = showList[i].ItemId;
            var go = Instantiate(RewardItem, RewardContent.transform).GetComponent<RewardItemMediator>();
            system.AddMediator(go);
            go.SetData(nowShowData);
        }
    }

    /// <summary>
    /// Grants the rewards once at their listed amounts. Heroes go through GetRole, and coin and
    /// diamond are summed and applied together afterwards. Equipment and other items are added to
    /// the item data and counted, so the item save runs only when something changed.
    /// </summary>
    private void OnRewardClick()
    {
        BigInteger coin = 0;
        int diamond = 0;
        int itemCount = 0;
        rewardData.rewardList.ForEach(item =>
        {
            // Entries with ItemId 0 are skipped.
            if (item.ItemId != 0)
            {
                if (app.configData.roleConfig.ContainsKey(item.ItemId))
                {
                    GetRole(item.ItemId);
                    // This returns from the lambda only, so ForEach moves on to the next entry.
                    return;
                }
                ItemConfig itemConfig = app.configData.itemConfig[item.ItemId];
                switch (itemConfig.Type)
                {
                    case ItemType.Coin:
                        coin += item.Count;
                        break;
                    case ItemType.Diamond:
                        diamond += (int)item.Count;
                        break;
                    case ItemType.Equip:
                        // A weapon whose config id is already in the inventory is not granted
                        // again and does not count toward itemCount.
                        if (itemConfig.EquipType == EquipType.Weapon && app.appData.itemData.items.Find(info => info.config.ID == item.ItemId) != null)
                        {
                            break;
                        }
                        else
                        {
                            itemCount++;
                            // Each equipment reward becomes its own new item, with skills and
                            // attributes set up before it is added.
                            var itemInfo = ItemUtils.CreateItem(app, item.ItemId, (int)item.Count, item.Level, item.Quality);
                            SkillUtils.InitItemSkills(app, itemInfo);
                            AttributeUtils.RefreshSingleAttribute(itemInfo);
                            app.appData.itemData.AddItem(itemInfo);
                            // 添加每日任务（获得装备数量）
                            new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Equip, itemInfo.quality, 1);
                            break;
                        }
                    default:
                        {
                            itemCount++;
                            // Other items stack: an existing item with the same config id gains
                            // the count; otherwise a new item is created.
                            var itemInfo = app.appData.itemData.GetItemByConfigId(item.ItemId);
                            if (itemInfo != null)
                            {
                                itemInfo.count += (int)item.Count;
                            }
                            else
                            {
                                itemInfo = ItemUtils.CreateItem(app, item.ItemId, (int)item.Count, item.Level, item.Quality);
                                app.appData.itemData.AddItem(itemInfo);
                            }
                        }
                        break;
                }
            }
        });
        if (coin > 0 || diamond > 0)
        {
            // userInfo.coin is kept as a decimal string, so it is parsed as a BigInteger, added
            // to, and written back as text.
            app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + coin).ToString();
            app.appData.userInfo.diamonds += diamond;
        }
        // Item data is committed and saved only when at least one item was added or changed.
        if (itemCount > 0)
        {
            app.appData.itemData.ItemChange();
            app.appData.itemData.commit();
            new SaveItemInfoCmd(app).Send();
        }
        // The user save is sent every time, even with no coin or diamond change. Only after it
        // resolves is userInfo committed and the reward system removed from the stage.
        new SaveUserInfoCmd(app).Send().Then(
        v =>
        {
            app.appData.userInfo.commit();
            this.stage.RemoveBean(this.system);
        });
    }

    /// <summary>
    /// Marks an existing hero as obtained: rewardType 1 sets status 2 and any other rewardType sets
    /// 1. It then commits the role and saves all role info; the role must already be in
    /// app.appData.roles.
    /// </summary>
    private void GetRole(int roleId)
    {
        RoleInfo nowRoleInfo = app.appData.roles.Find(info => info.roleId == roleId);
        nowRoleInfo.status = rewardData.rewardType == 1 ? 2 : 1;
        nowRoleInfo.commit();
        new SaveRoleInfoCmd(app).Send();
    }

    /// <summary>
    /// Sends one extra request before the ad and another once it finishes. Rewards are granted only
    /// when the ad callback reports that it ran to the end.
    /// </summary>
    private void OnDoubleClick()
    {
        app.cpsSystem.ExtraRequest("100010", "1");
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if (isOver)
            {
                app.cpsSystem.ExtraRequest("100011", "1");

                BigInteger coin = 0;
                int diamond = 0;
                int itemCount = 0;
                rewardData.rewardList.ForEach(item =>
                {
                    if (item.ItemId != 0)
                    {
                        if (app.configData.roleConfig.ContainsKey(item.ItemId))
                        {
                            GetRole(item.ItemId);
                            return;
                        }
                        ItemConfig itemConfig = app.configData.itemConfig[item.ItemId];
                        ItemInfo itemInfo = null;
                        switch (itemConfig.Type)
                        {
                            case ItemType.Coin:
                                // Coins and diamonds are doubled here.
                                coin += item.Count * 2; break;
                            case ItemType.Diamond:
                                diamond += (int)item.Count * 2; break;
                            case ItemType.Equip:
                                // The same owned-weapon rule as the normal claim applies.
                                if (itemConfig.EquipType == EquipType.Weapon && app.appData.itemData.items.Find(info => info.config.ID == item.ItemId) != null)
                                {
                                    break;
                                }
                                else
                                {
                                    itemCount++;
                                    // Two separate items are created for doubled equipment, yet
                                    // itemCount and the daily task update each rise by one; the
                                    // task uses the quality of the second item.
                                    for (int i = 0; i < 2; i++)
                                    {
                                        itemInfo = ItemUtils.CreateItem(app, item.ItemId, (int)item.Count, item.Level, item.Quality);
                                        SkillUtils.InitItemSkills(app, itemInfo);
                                        AttributeUtils.RefreshSingleAttribute(itemInfo);
                                        app.appData.itemData.AddItem(itemInfo);
                                    }
                                    // 添加每日任务（获得装备数量）
                                    new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Equip, itemInfo.quality, 1);
                                    break;
                                }
                            default:
                                itemCount++;
                                itemInfo = app.appData.itemData.GetItemByConfigId(item.ItemId);
                                if (itemInfo != null)
                                {
                                    // Existing stacks gain twice the count.
                                    itemInfo.count += (int)item.Count * 2;
                                }
                                else
                                {
                                    itemInfo = ItemUtils.CreateItem(app, item.ItemId, (int)item.Count, item.Level, item.Quality);
                                    app.appData.itemData.AddItem(itemInfo);
                                    // A new stack is created with the listed count and then topped
                                    // up by the same amount, so it also ends at twice the count.
                                    itemInfo.count += (int)item.Count;
                                }
                                break;
                        }
                    }
                });
                if (coin > 0 || diamond > 0)
                {
                    app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + coin).ToString();
                    app.appData.userInfo.diamonds += diamond;
                }
                if (itemCount > 0)
                {
                    app.appData.itemData.ItemChange();
                    app.appData.itemData.commit();
                    new SaveItemInfoCmd(app).Send();
                }
                // Same save-then-close sequence as OnRewardClick.
                new SaveUserInfoCmd(app).Send().Then(
                v =>
                {
                    app.appData.userInfo.commit();
                    this.stage.RemoveBean(this.system);
                });
            }
        });
    }
}
