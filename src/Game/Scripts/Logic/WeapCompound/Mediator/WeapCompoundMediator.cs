/*
 * Runs the weapon merge board, where each SlotMediator is bound to the matching mergeData slot and
 * reports drag, drop and tap events here. InitializePotentialDrag records selectSlot, highlights
 * equal weapons and shows a floating icon. Drop records endSlot, and EndDrag then moves the weapon
 * into an empty slot or starts a merge effect. A drop on the delete button goes to DelDrop. Buying
 * uses the cheapest weapon chosen by GetBuyMaxId, or grants coins for a video when coins run
 * short. secondUpdate counts idle calls and plays a drag hint over a mergeable pair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RSG;
using UnityEngine.UI;
using DragonBones;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;

public class WeapCompoundMediator : BaseMediator, UpdateAble
{
    public RectTransform Adapter;
    public SlotMediator[] slots;
    public Button buyBtn;
    public Button deleteBtn;
    public Button shopBtn;
    public Image Icon;
    public Image AdIcon;
    public Text price;
    public Text TotalIncome;
    public RectTransform EffectNode;
    public GameObject EffectPrefab;
    [SerializeField] private GameObject delTips;
    [SerializeField] private GameObject guideTips;
    public override IPromise DoInit()
    {
        ScreenAdapter.TopAddAdapter(Adapter, -Config.NotchHeight);
        ScreenAdapter.BottomAdapter(Adapter, -Config.BannerHeight);
        app.appData.mergeData.isInBattleSence = false;
        app.touchSystem.Regist(buyBtn, buyBtnClick);
        app.touchSystem.Regist(deleteBtn, deleteBtnClick);
        app.touchSystem.Regist(shopBtn, shopBtnClick);
        app.appData.mergeData.regist(MergeData.BUY_Count_CHANGE, OnBuyCountChange);
        app.appData.userInfo.regist(UserInfo.COIND_CHANGE, OnCoinCountChange);


        // The delete button carries its own SlotMediator, so a weapon dropped on it arrives at
        // DelDrop and not at Drop.
        deleteBtn.GetComponent<SlotMediator>().Drop += DelDrop;


        // Screen slot i is bound to mergeData.slots[i]. Later code indexes the slots array by
        // SlotInfo.index, so the two orders must match.
        for (int i = 0; i < slots.Length; i++)
        {
            system.AddMediator(slots[i]);
            slots[i].setData(app.appData.mergeData.slots[i]);
            slots[i].InitializePotentialDrag += InitializePotentialDrag;
            slots[i].Drop += Drop;
            slots[i].EndDrag += EndDrag;
            slots[i].Drag += Drag;
            slots[i].PointerClick += PointerClick;
        }
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.updateSystem.regist(this);

        // Picks buyItem before any tap, because buyBtnClick reads buyItem without a null check.
        OnBuyCountChange(null);
        UpdateTotal();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Cancels any hideTips still pending from deleteBtnClick.
        CancelInvoke();
        app.appData.userInfo.unregist(UserInfo.COIND_CHANGE, OnCoinCountChange);
        app.appData.mergeData.unregist(MergeData.BUY_Count_CHANGE, OnBuyCountChange);
        app.updateSystem.unregist(this);
        Destroy(gameObject);

        return base.DoStop();
    }

    private void UpdateTotal()
    {
        // Shows mergeData's total income divided by 7. It is called after every buy, merge and
        // delete, so the label follows the board.
        TotalIncome.text = $"金币获取：{BigNumUtils.ToString(app.appData.mergeData.GetTotalIncome() / 7, 2)}/秒";
    }

    private void OnCoinCountChange(object[] obj)
    {
        // A coin change can arrive before OnBuyCountChange has picked an item, so the item is
        // looked up here on demand. An existing choice is kept.
        if (buyItem == null)
        {
            buyItem = app.configData.itemConfig[GetBuyMaxId()];
        }
        BigInteger currentPrice = app.appData.mergeData.GetCurrentPrice(buyItem.ID, buyItem.Gold);
        // When affordable, the label shows the price with the coin icon. Otherwise it shows the
        // free-coin text with the ad icon, matching the video branch of buyBtnClick.
        if (currentPrice <= BigInteger.Parse(app.appData.userInfo.coin))
        {
            price.text = BigNumUtils.ToString(currentPrice, 2);
            Icon.gameObject.SetActive(true);
            AdIcon.gameObject.SetActive(false);
        }
        else
        {
            price.text = "免费金币";
            Icon.gameObject.SetActive(false);
            AdIcon.gameObject.SetActive(true);
        }
    }
    private void OnBuyCountChange(object[] obj)
    {
        // Unlike OnCoinCountChange, this always re-picks the item and its icon before applying the
        // same price display.
        buyItem = app.configData.itemConfig[GetBuyMaxId()];

        Icon.sprite = app.assetSystem.LoadItemIconAsset(buyItem.Icon);
        BigInteger currentPrice = app.appData.mergeData.GetCurrentPrice(buyItem.ID, buyItem.Gold);
        if (currentPrice <= BigInteger.Parse(app.appData.userInfo.coin))
        {
            price.text = BigNumUtils.ToString(currentPrice, 2);
            Icon.gameObject.SetActive(true);
            AdIcon.gameObject.SetActive(false);
        }
        else
        {
            price.text = "免费金币";
            Icon.gameObject.SetActive(false);
            AdIcon.gameObject.SetActive(true);
        }
    }

    private void InitializePotentialDrag(SlotMediator selectSlot)
    {
        // Any drag resets the idle counter used by secondUpdate and cancels a running hint.
        refreshTime = 0;
        stopGuide();
        // Boxes, locks and other non-weapon items cannot be dragged.
        if (selectSlot.slotInfo.propItemInfo != null && selectSlot.slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
        {
            return;
        }
        selectSlot.slotInfo.Selected(true);
        selectSlot.slotInfo.commit();
        // Kept so Drop, EndDrag and DelDrop know the source of the drag.
        this.selectSlot = selectSlot;
        // Highlights every slot holding the same item, including the source, because the source is
        // in slots as well.
        checkSameItem(selectSlot.slotInfo);
        // The floating icon is created once and reused. With raycastTarget off, pointer raycasts
        // pass through it to the slot underneath, so the target slot still gets the drop.
        if (moveItem == null)
        {
            var prefab = app.assetSystem.LoadGameObject("WeapCompound/Prefabs/MoveItem");
            var go = Instantiate(prefab, transform);
            moveItem = go.GetComponent<Image>();
            moveItem.raycastTarget = false;
        }
        moveItem.transform.position = selectSlot.transform.position;
        moveItem.sprite = app.assetSystem.LoadItemIconAsset(selectSlot.slotInfo.propItemInfo.config.Icon);
        moveItem.gameObject.SetActive(true);
    }

    private void Drag(Vector3 pos)
    {
        try
        {

        
        refreshTime = 0;
        // Only weapon drags move the icon.
        if (selectSlot != null && selectSlot.slotInfo.propItemInfo.config.EquipType == EquipType.Weapon)
        {
            moveItem.transform.position = pos;
        }
        }
        catch (System.Exception e)
        {
         
        }

    }

    private void Drop(SlotMediator endSlot)
    {
        refreshTime = 0;
        if (selectSlot == null || selectSlot.slotInfo == null || selectSlot.slotInfo.propItemInfo == null || selectSlot.slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
        {
            return;
        }
        // Only records the target. EndDrag does the move or merge afterwards, so it relies on Drop
        // being reported before EndDrag.
        this.endSlot = endSlot;
    }

    private void EndDrag(SlotMediator slot)
    {
        // After DelDrop has cleared selectSlot, EndDrag stops here; DelDrop has already hidden the
        // icon and removed the highlights.
        if (selectSlot == null || selectSlot.slotInfo == null || selectSlot.slotInfo.propItemInfo == null || selectSlot.slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
        {
            return;
        }
        if (selectSlot.slotInfo != null && selectSlot.slotInfo.propItemInfo == null)
        {
            return;
        }
        selectSlot.slotInfo.Selected(false);
        selectSlot.slotInfo.commit();
        if (moveItem != null)
        {
            moveItem.gameObject.SetActive(false);
        }
        // Removes the highlights that checkSameItem set, on every board slot.
        for (int i = 0; i < app.appData.mergeData.slots.Count; i++)
        {
            app.appData.mergeData.slots[i].HighLight(false);
            app.appData.mergeData.slots[i].commit();
        }
        // Nothing moves in these cases, but the selection is still cleared: release outside a
        // slot, release on the source itself, an item ID of 10035 or above, or a new weapon being
        // shown.
        if (endSlot == null || selectSlot == endSlot || selectSlot.slotInfo.propItemInfo.config.ID >= 10035 || app.appData.mergeData.isInNewWeaponShow)
        {
            selectSlot = null;
            endSlot = null;
            return;
        }
        stopGuide();
        // An empty target makes ChangeCmd move the weapon by slot index.
        if (endSlot.slotInfo.propItemInfo == null)
        {
            new ChangeCmd(app).Send(selectSlot.slotInfo.index, endSlot.slotInfo.index);
        }else if (selectSlot.slotInfo.propItemInfo.IsSameProp(endSlot.slotInfo.propItemInfo) && selectSlot.slotInfo.propItemInfo.PropId != 1002)
        {
            // This is a merge of two equal items. Doing it during guide step 5 closes that step,
            // saves the guide data and reports event 17.
            if (app.appData.guideData.isInStep(5))
            {
                app.appData.guideData.closeIndex = 5;
                new SaveGuideDataCmd(app).Send();
                stopGuide();
                app.appData.guideData.commit();
                app.cpsSystem.EventRequest("17", "1");
            }
            app.audioSystem.PlaySound(SoundDefine.SFX_Merge);
            // The merge itself is left to MergeEffectMediator, which receives both slots. The
            // effect is parented under EffectNode at unit scale.
            MergeEffectMediator mergeEffectMediator = Instantiate(EffectPrefab).GetComponent<MergeEffectMediator>();
            mergeEffectMediator.transform.SetParent(EffectNode);
            mergeEffectMediator.transform.localScale = new Vector3(1, 1, 1);
            system.AddMediator(mergeEffectMediator);
            mergeEffectMediator.SetData(selectSlot, endSlot);

            UpdateTotal();
        }



        // A target holding a different item falls through to here, so that drop is ignored.
        selectSlot = null;
        endSlot = null;
    }

    /// <summary>
    /// endSlot here is the delete button's SlotMediator. It is used only as the start point of the
    /// coin effect.
    /// </summary>
    private void DelDrop(SlotMediator endSlot)
    {
        refreshTime = 0;
        if (selectSlot == null || selectSlot.slotInfo == null || selectSlot.slotInfo.propItemInfo == null || selectSlot.slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
        {
            return;
        }
        selectSlot.slotInfo.Selected(false);
        selectSlot.slotInfo.commit();
        for (int i = 0; i < app.appData.mergeData.slots.Count; i++)
        {
            app.appData.mergeData.slots[i].HighLight(false);
            app.appData.mergeData.slots[i].commit();
        }

        new DelWeaponCmd(app).Send(selectSlot.slotInfo.index);
        //删除爆金币
        UpdateTotal();

        app.appData.userInfo.ShowCoinEffect(endSlot.transform.position);
        app.appData.userInfo.commit();

        selectSlot = null;
        if (moveItem != null)
        {
            moveItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handles a tap by item type: a solid box opens the video reward popup, a lock tries to unlock
    /// the slot, and any other item is replaced by a weapon. The tapped slot must hold an item.
    /// </summary>
    private void PointerClick(SlotMediator slot)
    {
        if (slot.slotInfo.propItemInfo.config.Type == ItemType.Solid_Box)
        {
            app.cpsSystem.EventRequest("100014", "1");
            stage.AddSystem(new VideoBoxRewardSystem(slot.slotInfo));
        }
        else if (slot.slotInfo.propItemInfo.config.Type == ItemType.Merge_Lock)
        {
            // A lock at index n depends on slot n-1, and its required level is gameConfig[n+40].
            // For example, slot 9 checks slot 8 and gameConfig[49].
            var unlockSlot = app.appData.mergeData.slots[slot.slotInfo.index - 1];
            var conditionLevel = app.configData.gameConfig[slot.slotInfo.index + 40].Value;
            if (unlockSlot.propItemInfo == null || unlockSlot.propItemInfo.config.Type != ItemType.Merge_Lock)
            {
                    //前一格没在解锁，判断等级
                    if (app.appData.mergeData.MergeLevel >= conditionLevel)
                    {
                        //解锁
                        app.adSystem.PlayRewardedVideoAd(GoodsType.Diamond, (isOver, adType) =>
                        {
                            // Only a fully watched ad unlocks the slot. It removes the lock item
                            // and sends an event numbered 100020 plus the index minus 8, so slot 9
                            // gives 100021. It also raises unlockIndex, up to a cap of 11.
                            if (isOver)
                            {
                                slot.slotInfo.propItemInfo = null;
                                slot.slotInfo.commit();
                                app.cpsSystem.ExtraRequest((100020 + (slot.slotInfo.index - 8)).ToString(), "1");
                                if (app.appData.mergeData.unlockIndex < 11)
                                {
                                    app.appData.mergeData.unlockIndex++;
                                    app.appData.mergeData.commit();
                                }
                                new SaveMergeCmd(app).Send();
                            }
                        });
                        // Returning here keeps the tips below from showing while the ad runs.
                        return;
                    }
            }
            conditionLevel = app.configData.gameConfig[slot.slotInfo.index + 40].Value;
            // This case is a level that is high enough while the previous slot is still locked.
            // Every other case falls through to the level tip.
            if (unlockSlot.propItemInfo != null && unlockSlot.propItemInfo.config.Type == ItemType.Merge_Lock && app.appData.mergeData.MergeLevel >= conditionLevel)
            {
                app.tipsSystem.Show("请先解锁前面格子!");
                return;
            }

            app.tipsSystem.Show("达到武器等级后解锁");
        }
        else
        {
            // The new weapon is four levels below the merge level: MergeLevel 10 gives item 10006.
            var itemId = app.appData.mergeData.MergeLevel - 4 + 10000;
            var propItemInfo = new PropItemInfo(ItemType.Equip, itemId, 1);

            propItemInfo.config = app.configData.itemConfig[itemId];
            slot.slotInfo.propItemInfo = propItemInfo;
            slot.slotInfo.time = 0;

            // Random.Range with ints excludes 100. So 59 of its 99 values (41 to 99) keep the
            // weapon at once, about 60 percent.
            if (Random.Range(1, 100) > 40)
            {
                //没有百分之40概率爆出宝箱 直接获取
                slot.slotInfo.commit();
                new SaveMergeCmd(app).Send();
                return;
            }

            if (app.appData.mergeData.GetEmptySlot() == null)
            {
                //格子都满了 直接获取
                slot.slotInfo.commit();
                new SaveMergeCmd(app).Send();
                return;

            }

            //宝箱开启
            slot.slotInfo.propItemInfo = propItemInfo;
            slot.slotInfo.time = 0;
            // Otherwise CompoundUpSystem takes over the slot, whose item and time were already set
            // above.
            stage.AddSystem(new CompoundUpSystem(slot.slotInfo));
        }
    }

    /// <summary>
    /// Needs buyItem as set by OnBuyCountChange. Finishing guide step 4 moves the guide to step 5,
    /// and the direct secondUpdate call lets the drag hint start without waiting for another call.
    /// </summary>
    public void buyBtnClick()
    {
        if (app.appData.guideData.isInStep(4))
        {
            app.appData.guideData.closeIndex = 4;
            app.appData.guideData.guideIndex = 5;
            secondUpdate();
            app.appData.guideData.commit();
            app.cpsSystem.EventRequest("16", "1");
        }

        BigInteger currentPrice = app.appData.mergeData.GetCurrentPrice(buyItem.ID, buyItem.Gold);
        // When the player can pay and a slot is free, BuyWeaponCmd buys the item and the income
        // label updates once it resolves. A full board only shows a tip.
        if (BigInteger.Parse(app.appData.userInfo.coin) - currentPrice >= 0)
        {
            if (app.appData.mergeData.GetEmptySlot() != null)
            {
                new BuyWeaponCmd(app).Send(buyItem.ID, false).Then((obj) =>
                {
                    UpdateTotal();
                });
            }
            else
            {
                app.tipsSystem.Show("位置已满");
            }
        }
        else
        {
            app.adSystem.PlayRewardedVideoAd(GoodsType.Diamond, (isOver, adType) =>
            {
                if (isOver)
                {
                    app.cpsSystem.ExtraRequest("13001", "1");
                    // The coin reward is priced from the item two levels below the merge level, at
                    // least level 1, then scaled by (100 - MergeLevel) * 2 / 100. At MergeLevel
                    // 10, with price P for item 10008, that is 180 * P / 100, about 1.8P using
                    // integer division.
                    var mergeUpOrder = app.appData.mergeData.MergeLevel - 2;
                    mergeUpOrder = mergeUpOrder >= 1 ? mergeUpOrder : 1;
                    var item = app.configData.itemConfig[10000 + mergeUpOrder];
                    var currentPrice1 = app.appData.mergeData.GetCurrentPrice(item.ID, item.Gold);
                    currentPrice1 = currentPrice1 * (100 - app.appData.mergeData.MergeLevel) * 2;
                    app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + currentPrice1 / 100).ToString();
                    new SaveUserInfoCmd(app).Send().Then((v) =>
                    {
                        app.appData.userInfo.commit();
                    });
                    // Refreshes the buy price display against the new coin total.
                    OnBuyCountChange(null);
                }
            });
        }
    }

    public void checkSameItem(SlotInfo source)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            SlotInfo target = slots[i].slotInfo;
            // source must hold an item, and empty target slots are skipped.
            if (target.propItemInfo != null && target.propItemInfo.PropId == source.propItemInfo.PropId)
            {
                target.HighLight(true);
                target.commit();
            }
        }
    }

    public void deleteBtnClick()
    {
        delTips.SetActive(true);
        // Invoke finds the method by name, so renaming hideTips breaks this. Each tap schedules
        // its own hide after 5 seconds.
        Invoke("hideTips", 5);
    }

    private void hideTips()
    {
        delTips.SetActive(false);
    }

    public void shopBtnClick()
    {
        stage.AddSystem(new WeaponShopSystem());
    }

    public void frameUpdate(float delta)
    {
    }

    /// <summary>
    /// Idle counter: drag, drop and delete reset it, and secondUpdate increases it.
    /// </summary>
    private int refreshTime = 0;

    /// <summary>
    /// Source of the current drag, or null when no drag is active.
    /// </summary>
    private SlotMediator selectSlot;

    /// <summary>
    /// Target recorded by Drop, then read and cleared by EndDrag.
    /// </summary>
    private SlotMediator endSlot;

    /// <summary>
    /// isGuide means the hint should play, and isAction means the playGuide coroutine is running.
    /// </summary>
    private bool isGuide;

    private bool isAction;

    private Image moveItem;
    private ItemConfig buyItem;
    [SerializeField]
    private DragonBones.UnityArmatureComponent armature;
    /// <summary>
    /// In guide step 5 the hint is always wanted. Otherwise, 30 calls without interaction plus a
    /// mergeable pair turn it on, and it starts on the next call. When a run ends, isAction goes
    /// back to false but isGuide stays set, so the hint repeats while a pair exists until stopGuide
    /// clears it.
    /// </summary>
    public void secondUpdate()
    {
        if (app.appData.guideData.isInStep(5))
        {
            isGuide = true;
        }
        if (isGuide)
        {
            if (!isAction && findSameSlotInfo().Count > 0)
            {
                isAction = true;
                // Started by name because StopCoroutine(string) in stopGuide only stops coroutines
                // started that way.
                StartCoroutine("playGuide");
            }
        }
        else
        {
            refreshTime += 1;
            // The check needs exactly 30. If no pair exists at that point, the count passes 30 and
            // cannot trigger again until an interaction resets it.
            if (refreshTime == 30 && !app.appData.mergeData.isInBattleSence && findSameSlotInfo().Count > 0)
            {
                refreshTime = 0;
                isGuide = true;
            }
        }
    }


    private float speed = 500;

    /// <summary>
    /// Moves the hint from the first slot of the pair to the second at speed units per second, so a
    /// 250-unit gap takes 0.5 s. Positions are read through slots[index], so SlotInfo.index must
    /// match the array.
    /// </summary>
    IEnumerator playGuide()
    {
        guideTips.SetActive(true);
        List<SlotInfo> allSlotInfo = findSameSlotInfo();
        //设置开始位置
        guideTips.transform.position = slots[allSlotInfo[0].index].transform.position;
        armature.animation.Play("tuodong_1", 1);
        yield return new WaitForSeconds(0.8f);
        float distance = Vector3.Distance(slots[allSlotInfo[0].index].transform.position, slots[allSlotInfo[1].index].transform.position);
        float time = distance / speed;
        Vector3 direction = (slots[allSlotInfo[1].index].transform.position - slots[allSlotInfo[0].index].transform.position).normalized;

        while (time > 0)
        {
            guideTips.transform.position += direction * speed * Time.deltaTime;
            time -= Time.deltaTime;
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        armature.animation.Play("tuodong_2", 2);
        yield return new WaitForSeconds(0.8f);
        guideTips.SetActive(false);
        isAction = false;
    }

    private void stopGuide()
    {
        // Acts only while the coroutine runs. It also clears isGuide, so outside guide step 5 the
        // idle count must reach 30 again before another hint.
        if (isAction)
        {
            isAction = false;
            isGuide = false;
            guideTips.SetActive(false);
            StopCoroutine("playGuide");
        }
    }

    /// <summary>
    /// Returns either an empty list or two slots holding the same weapon, the first at or below the
    /// merge level. The outer loop keeps scanning, so the last qualifying first slot wins: pairs at
    /// 0/3 and 2/5 give 2 and 5.
    /// </summary>
    private List<SlotInfo> findSameSlotInfo()
    {
        int slotLength = app.appData.mergeData.slots.Count;
        int findIndex1 = -1;
        int findIndex2 = -1;
        List<SlotInfo> slots = app.appData.mergeData.slots;
        List<SlotInfo> findList = new List<SlotInfo>();
        SlotInfo slotInfo = null;
        for (int i = 0; i < slotLength; i++)
        {
            if (app.appData.mergeData.slots[i].propItemInfo != null && app.appData.mergeData.slots[i].propItemInfo.config.EquipType == EquipType.Weapon)
            {
                slotInfo = app.appData.mergeData.slots[i];
                if (slotInfo.propItemInfo != null && slotInfo.propItemInfo.PropId - 10000 <= app.appData.mergeData.MergeLevel)
                {
                    for (int j = i + 1; j < slotLength; j++)
                    {
                        if (slots[j].propItemInfo != null && slots[i].propItemInfo.PropId == slots[j].propItemInfo.PropId)
                        {
                            findIndex1 = i;
                            findIndex2 = j;
                            break;
                        }
                    }
                }
            }
        }
        if (findIndex1 != -1)
        {
            findList.Add(slots[findIndex1]);
            findList.Add(slots[findIndex2]);
        }
        return findList;
    }

    /// <summary>
    /// Picks the ID range of weapons offered for sale from the merge level, then returns the
    /// cheapest one in it. Level 3 or below gives 10001. Levels 4-5 search 10001-10003 and levels
    /// 6-7 search 10001-10004. Higher levels search from seven levels below up to UnlockId - 1, so
    /// level 12 starts at 10005.
    /// </summary>
    private int GetBuyMaxId()
    {
        int min = 10001;
        int max = 10001;
        var itemId = app.appData.mergeData.MergeLevel + 10000;
        if (itemId <= 10003)
        {
            return 10001;
        }else if (itemId == 10004 || itemId == 10005)
        {
            max = 10003;
        }else if (itemId == 10006 || itemId == 10007)
        {
            max = 10004;
        }else
        {
            min = itemId - 7 >= 10001 ? itemId - 7 : app.appData.mergeData.UnlockId;
            max = app.appData.mergeData.UnlockId - 1;
        }
        return getMinCostPropId(min, max, max);
    }

    /// <summary>
    /// Starts from radomId's price and scans from min to max - 1. A lower price replaces the
    /// choice, and an equal price keeps the higher ID. For example, prices 10, 8, 8 for IDs
    /// 10001-10003 with radomId 10003 return 10003.
    /// </summary>
    private int getMinCostPropId(int min, int max, int radomId)
    {
        var item = app.configData.itemConfig[radomId];
        BigInteger price = app.appData.mergeData.GetCurrentPrice(item.ID, item.Gold);
        int retId = radomId;
        for (int i = min; i < max; i++)
        {
            item = app.configData.itemConfig[i];
            if (price == app.appData.mergeData.GetCurrentPrice(item.ID, item.Gold))
            {
                if (retId < i)
                {
                    retId = i;
                }
                continue;
            }
            if (price > app.appData.mergeData.GetCurrentPrice(item.ID, item.Gold))
            {
                price = app.appData.mergeData.GetCurrentPrice(item.ID, item.Gold);
                retId = i;
            }
        }
        return retId;
    }
}
