/*
 * Displays the player's battle drops as reward tiles and, when the Get button is pressed, credits
 * them to the player's data. Coin, diamond and fragment drops that share an ID are merged into one
 * entry, while each equipment drop keeps its own entry. The Double button plays a rewarded video
 * ad; if it finishes, coin and diamond counts double and every equipment entry gets a copy with
 * its own new tile. Get sends tracking events, adds each entry to user or item data, commits and
 * saves, then close fires the start-result-action event and removes the owning system. The items
 * and mediators lists are filled together and line up by index.
 */
using BigInteger = System.Numerics.BigInteger;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class BattleResultPlunderMediator : BaseMediator
{
    private BattleData battleData;
    private FightUIData fightUIData;

    public Transform FirstAwardPanelContent;
    public BattleResultRewardMediator RewardItem;

    public Button BtnDouble;
    public Button BtnGet;

    /// <summary>
    /// Merged entries to display and credit; one tile per entry is added to mediators in the same
    /// order.
    /// </summary>
    private List<ItemInfo> items = new List<ItemInfo>();
    private List<BattleResultRewardMediator> mediators = new List<BattleResultRewardMediator>();

    /// <summary>
    /// Set only after the ad finishes; it decides which tracking event Get sends for a non-first
    /// battle.
    /// </summary>
    private bool isDouble = false;

    public override IPromise DoInit()
    {
        battleData = stageData as BattleData;
        // The FightUISystem's data object is shared with other mediators; close uses it to fire
        // the result-action event.
        fightUIData = (FightUIData)stage.GetBean<FightUISystem>().systemData;

        app.touchSystem.Regist(BtnDouble, OnBtnDoubleClick);
        app.touchSystem.Regist(BtnGet, OnBtnGetClick);

        ShowUI();

        return base.DoInit();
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

    private void ShowUI()
    {
        ItemInfo item;
        // Example: drops [coin 100, coin 50, equip A] become items [coin 150, equip A].
        for (int j = 0; j < battleData.playerInfo.drops.Count; j++)
        {
            item = battleData.playerInfo.drops[j];
            ItemInfo itemInfo = null;
            switch (item.config.Type)
            {
                case ItemType.Coin:
                case ItemType.Diamond:
                case ItemType.Fragment:
                    // The first drop with a given ID is stored by reference, so adding later
                    // counts to it also changes that drop object inside battleData.
                    itemInfo = items.Find((ItemInfo o) => {
                        return o.ID == item.ID;
                    });
                    if (itemInfo != null)
                    {
                        itemInfo.count += item.count;
                        continue;
                    }
                    else
                    {
                        items.Add(item);
                        continue;
                    }
                // Equipment is never merged; any type not listed in this switch is skipped and
                // gets no tile.
                case ItemType.Equip:                    
                    items.Add(item);
                    break;
            }
        }

        // Detaches any existing children from the panel before new tiles are parented to it.
        FirstAwardPanelContent.DetachChildren();
        // With 16 or more entries, the content pivots at its top edge.
        if (items.Count >= 16)
        {
            FirstAwardPanelContent.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
        }

        for (var i = 0; i < items.Count; i++)
        {
            var v = items[i];
            var obj = Object.Instantiate(RewardItem);
            system.AddMediator(obj);
            obj.transform.SetParent(FirstAwardPanelContent);
            obj.transform.localScale = Vector3.one;
            obj.setData(v.config.Type, null, v.count, v.ID, v.quality);
            mediators.Add(obj);
        }
    }

    void close()
    {
        // Fires the start-result-action event before this system is removed, so a listener such as
        // the boss result rows can start their animation.
        fightUIData.StartResultAction();
        fightUIData.commit();
        stage.RemoveBean(system);
    }

    void OnBtnGetClick()
    {   
        // Tracking events depend on whether this was the first battle and on whether the rewards
        // were doubled.
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("104");
        }

        if (battleData.isFirstBattle == 0)
        {
            if (isDouble)
            {
                app.cpsSystem.EventRequest("4");
            }
            else
            {
                app.cpsSystem.EventRequest("5");
            }
        }
        
        app.cpsSystem.EventRequest("3003");

        for (int i = 0; i < items.Count; i++)
        {
            var v = items[i];
            var type = v.config.Type;
            switch (type)
            {
                // Fragments leave the switch and reach the stacking code below; diamonds, coins
                // and equipment skip it with continue.
                case ItemType.Fragment:
                    break;
                case ItemType.Diamond:
                    app.appData.userInfo.diamonds += v.count;
                    continue;
                case ItemType.Coin:
                    // Coins are stored as a decimal string, so they are parsed as a BigInteger,
                    // added to and written back as text.
                    app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + v.count).ToString();
                    continue;
                case ItemType.Equip:
                    app.appData.itemData.AddItem(v);

                    //更新任务
                    new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Equip, v.quality, 1);
                    //初始化装备技能
                    SkillUtils.InitItemSkills(app, v);

                    AttributeUtils.RefreshSingleAttribute(v);
                    continue;
            }

            // Adds to an existing stack with the same config ID if there is one; otherwise creates
            // a new item.
            var mine = app.appData.itemData.GetItemByConfigId(v.ID);
            if (mine != null)
            {
                mine.count += v.count;
            }
            else
            {
                mine = ItemUtils.CreateItem(app, v.ID, v.count, v.level, v.quality);
                app.appData.itemData.AddItem(mine);
            }
        }

        // Commits and saves only after every entry is credited, then closes.
        app.appData.userInfo.commit();
        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();
        new SaveItemInfoCmd(app).Send();
        close();
    }

    void OnBtnDoubleClick()
    {
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("102");
        }

        app.cpsSystem.ExtraRequest("3001");

        if (battleData.isFirstBattle == 0)
        {
            app.cpsSystem.EventRequest("3");
        }
        // Only a finished ad (isOver true) doubles the rewards; otherwise nothing changes and the
        // button stays visible.
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if (isOver)
            {
                if(battleData.isFirstBattle == 1)
                {
                    app.cpsSystem.EventRequest("103");
                }

                isDouble = true;
                app.cpsSystem.ExtraRequest("3002");
                
                BtnDouble.gameObject.SetActive(false);
                // The bound is read once before the loop, so equipment copies appended during it
                // are not visited again. Example: [coin 150, equip A] becomes [coin 300, equip A,
                // equip A copy].
                for (int i = items.Count, j = 0; j < i; j++)
                {
                    var mediator = mediators[j];
                    var item = items[j];
                    var type = item.config.Type;
                    switch (type)
                    {
                        case ItemType.Coin:
                        case ItemType.Diamond:
                            // Fragments are not doubled. The tile is refreshed with quality 1.
                            item.count *= 2;
                            mediator.setData(item.config.Type, null, item.count, item.ID, 1);
                            break;
                        case ItemType.Equip:
                            // Equipment is doubled by adding a new item with the same ID, level
                            // and quality, shown on a new tile.
                            var newItem = ItemUtils.CreateItem(app, item.ID, item.count, item.level, item.quality);
                            items.Add(newItem);
                            mediator = Object.Instantiate(RewardItem);
                            system.AddMediator(mediator);
                            mediator.transform.SetParent(FirstAwardPanelContent);
                            mediator.setData(newItem.config.Type, null, newItem.count, newItem.ID, newItem.quality);
                            break;
                    }

                    // Resets the scale of whichever tile was handled in this iteration: the
                    // existing one or the new equipment tile.
                    mediator.transform.localScale = Vector3.one;
                }

                // Checked again because equipment copies may have pushed the count to 16 or more.
                if (items.Count >= 16)
                {
                    FirstAwardPanelContent.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
                }
            }
        });
    }
}
