/*
 * Shows a bulk-sale panel that lists unequipped gear, lets the player narrow the list with quality
 * and level dropdowns, and sells the selected items for diamonds. DoInit fills both dropdowns,
 * takes the shared RoleAndEquipData from the owning system, loads and sorts the sellable items and
 * creates one row per item. DoStart then runs the first filter pass. Each filter change rebuilds
 * showInfos, binds rows to it and, when a filter is active, selects every shown item. The selected
 * list lives in RoleAndEquipData, and getAllDiamond recomputes the diamond total when that data
 * signals SELECT_LISTCHANGE.
 */
using RSG;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SaleMedaitor : BaseMediator
{
    [Tooltip("选择品质下拉列表")]
    public Dropdown Dropdown_Quality;
    [Tooltip("选择等级下拉列表")]
    public Dropdown Dropdown_Level;

    public GameObject EquipContent;
    public GameObject EquipItem;
    public Button BtnSell;
    public Button BtnClose;
    public Text DiamondsNum;

    private RoleAndEquipData roleAndEquipData;
    private int allDiamond;
    private List<string> quality_TextContent = new List<string>();
    private List<string> level_TextContent = new List<string>();
    /// <summary>
    /// Sellable items in descending level-then-quality order; reloaded after every sale.
    /// </summary>
    private List<ItemInfo> equipInfos = new List<ItemInfo>();
    /// <summary>
    /// Subset of equipInfos that passes the current filters; row i displays showInfos[i].
    /// </summary>
    private List<ItemInfo> showInfos = new List<ItemInfo>();
    /// <summary>
    /// Row pool with one row per item found at DoInit; it is not grown later, so at most this many
    /// items can be shown.
    /// </summary>
    private List<SaleEquipItemMediator> saleList = new List<SaleEquipItemMediator>();
    /// <summary>
    /// Dropdown index; 0 means no level filter, otherwise it is the highest level kept.
    /// </summary>
    private int _level;
    private int _quality;

    public override IPromise DoInit()
    {
        Dropdown_Quality.options.Clear();
        Dropdown_Level.options.Clear();
        AddQualityList();
        AddLevelOpetions();
        Dropdown_Quality.AddOptions(quality_TextContent);
        Dropdown_Quality.onValueChanged.AddListener(QualityChangeHandler);
        Dropdown_Level.AddOptions(level_TextContent);
        Dropdown_Level.onValueChanged.AddListener(LevelChangeHandler);
        // The cast must come before any filter pass, because RefreshByOption and
        // refreshShowContent both use roleAndEquipData.
        roleAndEquipData = (RoleAndEquipData)system.systemData;
        systemData.regist(RoleAndEquipData.SELECT_LISTCHANGE, getAllDiamond);
        app.touchSystem.Regist(BtnClose, onCloseClick);
        app.touchSystem.Regist(BtnSell, onSellClick);
        // getInfoList must run before InitItems, which sizes the row pool from equipInfos.Count.
        getInfoList();
        InitItems();
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        RefreshByOption();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        systemData.unregist(RoleAndEquipData.SELECT_LISTCHANGE, getAllDiamond);
        Destroy(gameObject);
        return base.DoStop();
    }

    /// <summary>
    /// 初始化背包里的装备物品
    /// </summary>
    private void InitItems()
    {
        for (int i = 0; i < equipInfos.Count; i++)
        {
            SaleEquipItemMediator item = Instantiate(EquipItem, EquipContent.transform).GetComponent<SaleEquipItemMediator>();
            system.AddMediator(item);
            saleList.Add(item);
        }
    }

    /// <summary>
    /// 品质下拉列表选项
    /// </summary>
    /// <param name="index"></param>
    public void QualityChangeHandler(int index)
    {
        _quality = index;
        RefreshByOption();
    }

    private void LevelChangeHandler(int index)
    {
        _level = index;
        RefreshByOption();
    }

    /// <summary>
    /// 根据筛选条件刷新
    /// </summary>
    private void RefreshByOption()
    {
        showInfos.Clear();
        for (int i = 0; i < equipInfos.Count; i++)
        {
            // Index 0 in either dropdown disables that filter. Example: quality index 2 with level
            // index 0 keeps every item with quality at most 2, whatever its level.
            if (_quality == 0 && _level == 0)
            {
                showInfos.Add(equipInfos[i]);
            }
            else if (_quality == 0)
            {
                if (equipInfos[i].level <= _level)
                {
                    showInfos.Add(equipInfos[i]);
                }
            }
            else if (_level == 0)
            {
                if (equipInfos[i].quality <= _quality)
                {
                    showInfos.Add(equipInfos[i]);
                }
            }
            else
            {
                if (equipInfos[i].quality <= _quality && equipInfos[i].level <= _level)
                {
                    showInfos.Add(equipInfos[i]);
                }
            }
        }

        roleAndEquipData.clear();
        roleAndEquipData.commit();
        refreshShowContent();
    }

    /// <summary>
    /// 获取出售信息列表
    /// </summary>
    private void getInfoList()
    {
        // Keeps items whose EquipType lies above Weapon and no higher than Ring in the enum order,
        // and whose state flag is false.
        equipInfos = app.appData.itemData.items.FindAll(
            delegate (ItemInfo item) { return item.config.EquipType <= ItemEquipType.Ring && item.config.EquipType > ItemEquipType.Weapon && !item.state; });
        equipInfos.Sort(delegate (ItemInfo a, ItemInfo b) { return b.quality - a.quality; });
        // This comparator alone fixes the final order: higher level first, with ties broken by
        // higher quality. Items at level 5 quality 2, level 5 quality 4 and level 3 quality 5 sort
        // as 5/4, 5/2, 3/5.
        equipInfos.Sort(delegate (ItemInfo a, ItemInfo b) { return b.level != a.level ? b.level - a.level : b.quality - a.quality; });
    }

    /// <summary>
    /// 刷新显示内容
    /// </summary>
    public void refreshShowContent()
    {
        // Selection is rebuilt from scratch on every refresh, so items that are filtered out never
        // stay selected.
        roleAndEquipData.selectedList.Clear();
        for (int i = 0; i < saleList.Count; i++)
        {
            SaleEquipItemMediator item = saleList[i];
            if (i < showInfos.Count)
            {
                item.gameObject.SetActive(true);
                // With any filter active, every shown item is selected automatically; with both
                // filters at 0, nothing is preselected.
                if (_level != 0 || _quality != 0)
                {
                    roleAndEquipData.Select(showInfos[i]);
                    roleAndEquipData.commit();
                }
                item.SetEquipData(showInfos[i]);
            }
            else
            {
                // Rows beyond the filtered count are hidden rather than destroyed, so later
                // refreshes can reuse them.
                item.gameObject.SetActive(false);
            }
        }
    }
    
    #region 按钮回调
    private void onCloseClick()
    {
        app.cpsSystem.EventRequest("15022", "1");
        roleAndEquipData.selectedList.Clear();
        stage.RemoveBean(system);
    }

    public void onSellClick()
    {
        // Selling with nothing selected only shows a tip and leaves all state untouched.
        if (roleAndEquipData.selectedList.Count <= 0)
        {
            app.tipsSystem.Show("请先勾选物品!");
            return;
        }

        app.cpsSystem.EventRequest("15023", "1");
        new SellEquipCmd(app).Send(roleAndEquipData.selectedList);
        // Once the sale is sent, the selection and the displayed total are cleared.
        roleAndEquipData.selectedList.Clear();
        app.appData.userInfo.ShowDiamondEffect(BtnSell.transform.position);
        app.appData.userInfo.commit();
        DiamondsNum.text = "0";

        // Reloading picks up the inventory after the sale; both filter fields go back to 0 so the
        // refresh lists every remaining item with nothing preselected.
        getInfoList();
        _quality = 0;
        _level = 0;
        RefreshByOption();
    }

    public void getAllDiamond(params object[] args)
    {
        // The total is the sum of config.Price over the selected items; two items priced 30 and 50
        // show 80, and an empty selection shows 0.
        allDiamond = 0;
        for (int i = 0; i < roleAndEquipData.selectedList.Count; i++)
        {
            allDiamond += roleAndEquipData.selectedList[i].config.Price;
        }
        updateDiamondNum();
    }

    public void updateDiamondNum()
    {
        DiamondsNum.text = allDiamond.ToString();
    }
    #endregion

    private void AddQualityList()
    {
        // Dropdown index equals the quality threshold used in RefreshByOption: entry 0 is the
        // placeholder meaning no filter, and entries 1 to 5 are colored labels for thresholds 1 to
        // 5.
        for (int i = 0; i < 6; i++)
        {
            switch (i)
            {
                case 0:
                    quality_TextContent.Add("选择品质");
                    break;
                case 1:
                    quality_TextContent.Add("<color=white>普通</color>以下");
                    break;
                case 2:
                    quality_TextContent.Add("<color=#3aa4ff>高级</color>以下");
                    break;
                case 3:
                    quality_TextContent.Add("<color=#d491ff>稀有</color>以下");
                    break;
                case 4:
                    quality_TextContent.Add("<color=orange>传奇</color>以下");
                    break;
                case 5:
                    quality_TextContent.Add("<color=red>史诗</color>以下");
                    break;
                default:
                    break;
            }
        }
    }

    private void AddLevelOpetions()
    {
        // Entry 0 is the placeholder meaning no filter; entries 1 to 10 label the level threshold,
        // so dropdown index n keeps items of level n or below.
        for (int i = 0; i < 11; i++)
        {
            if (i == 0)
            {
                level_TextContent.Add("选择等级");
            }
            else
            {
                level_TextContent.Add(i + "级以下");
            }
        }
    }
}
