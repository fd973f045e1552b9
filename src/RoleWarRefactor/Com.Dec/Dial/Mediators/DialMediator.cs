/*
 * Runs the prize wheel screen. DoInit wires the buttons, sets the spin button's look with
 * UpdateView, and builds the weight table and slot views in initView. A spin click chooses how the
 * spin is paid for: free count first, then a held item with config ID 20001, then an ad that may
 * be skipped by chance. Every path ends in doLottery, which draws a prize by weight, turns the
 * pointer to its slot and builds the reward list. It then runs SaveDialRewardCmd and schedules
 * showReward to open the reward screen and restore the buttons.
 */
using System.Collections.Generic;
using System.Numerics;
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

public class DialMediator : BaseMediator
{
    /// <summary>
    /// Five full turns in the negative direction. The pointer stops at -1800 plus the slot's
    /// randomized angle.
    /// </summary>
    private static int rotateCount = -360 * 5;//旋转次数
    private static string FREECOUNT_STRING = "今日免费次数：";
    [SerializeField] private RectTransform  adapter;
    [SerializeField] private Button         closeBtn;
    [SerializeField] private Text           lottyCount;
    [SerializeField] private Button         tryAgainBtn;
    [SerializeField] private GameObject     dialRewards;//奖励配置保存的GameObject
    [SerializeField] private GameObject     rollPointer;//转盘指针
    [SerializeField] private DialItemMetiator[] slots;//抽奖配置数组
    [SerializeField] private CurrencyViewMediator currenctMediator;
    [SerializeField] private Image          adImg;
    [SerializeField] private Text           playTxt;
    [SerializeField] private Image          redPoint;

    /// <summary>
    /// Maps each lottery config to its weight for the draw in doLottery and is filled once in
    /// initView.
    /// </summary>
    private Dictionary<LotteryConfig, int> rotateConfigs;
    private bool                            isCompleted;
    /// <summary>
    /// Pointer angle per slot, indexed by lottery ID minus 1: ID 1 sits at 0, ID 2 at -60 and ID 6
    /// at -300, giving six 60-degree sectors.
    /// </summary>
    private int[]                           angles = { 0, -60, -120, -180, -240, -300 };
    /// <summary>
    /// A single instance is reused across spins: doLottery fills it and showReward hands it to
    /// RewardSystem.
    /// </summary>
    private RewardData                      rewardData = new RewardData();
    [SerializeField] private GameObject rate;

    public override IPromise DoInit()
    {
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        app.touchSystem.Regist(closeBtn,OnCloseBtnClick);
        app.touchSystem.Regist(tryAgainBtn,OnTryAgainBtnClick);

        UpdateView();
        initView();  
        
        system.AddMediator(currenctMediator);
        return base.DoInit();
    }

    /// <summary>
    /// 初始化转盘权重和转盘奖励格子显示
    /// </summary>
    void initView()
    {
        rotateConfigs = new Dictionary<LotteryConfig, int>();
        rotateConfigs.Clear();
        foreach (var lotteryInfo in app.configData.lotteryConfigs)
        {
            rotateConfigs.Add(lotteryInfo.Value, lotteryInfo.Value.Weight);
        }

        // 设置转转的奖励内容
        for (int i = 0, count = slots.Length; i < count; i++)
        {
            system.AddMediator(slots[i]);
            // Slot i shows the config keyed i + 1, so slot 0 shows lottery ID 1, matching the
            // ID-minus-1 indexing of angles.
            LotteryConfig lotteryInfo = app.configData.lotteryConfigs[i + 1];
            slots[i].setData(lotteryInfo);
        }
        
    }

    /// <summary>
    /// 更新页面数据
    /// </summary>
    void UpdateView()
    {
     
       var item = app.appData.itemData.items.Find((item) => { return item.config.ID == 20001; });
       rate.gameObject.SetActive(false);
       // The view has three states in priority order: free spins, then a held item with its
       // remaining count, then the ad path with rate shown.
       if (app.appData.userInfo.dialFree > 0)
       {
           redPoint.gameObject.SetActive(true);
           adImg.gameObject.SetActive(false);
           playTxt.text = "免费抽奖";
           lottyCount.text = "";
       }
       else
       {
           if (item != null && item.count > 0)
           {
               lottyCount.text = "剩余:" + item.count;
               adImg.sprite = app.assetSystem.LoadDialSpriteAsset("zhuanpan_quan");
               adImg.SetNativeSize();
               adImg.gameObject.SetActive(true);
                playTxt.text = "抽奖券x1";
           }
           else
           {
                rate.gameObject.SetActive(true);
               redPoint.gameObject.SetActive(false);
               adImg.sprite = app.assetSystem.LoadDialSpriteAsset("dial_ad");
               adImg.SetNativeSize();
               adImg.gameObject.SetActive(true);
               playTxt.text = "再来一次";
               lottyCount.text = "";
           }
       }
    }
    
    public override IPromise DoStart()
    {

        return base.DoStart();
    }
    
    public  void OnTryAgainBtnClick()
    {
        // Payment follows the same priority as UpdateView, so the label shown matches the path
        // taken.
        var item = app.appData.itemData.items.Find((item) => { return item.config.ID == 20001; });
        if (app.appData.userInfo.dialFree > 0)
        {
            app.cpsSystem.EventRequest("100007", "1");
            doLottery();
        }
        else if (item!=null && item.count>0)
        {
            app.cpsSystem.EventRequest("100002", "1");
            doLottery();
            // The item is deducted after the spin starts and saved through SaveItemInfoCmd, and
            // itemData is committed again once that save resolves.
            item.count--;
            item.commit();
            app.appData.itemData.ItemChange();
            new SaveItemInfoCmd(app).Send().Then((v) =>
            {
                app.appData.itemData.commit();
            });
        }
        else
        {
            int percentage = app.configData.gameConfig[55].Value;//免广告概率
            // The first ad-path spin skips the ad because firstAdDial reads 0 until it is set
            // below. After that, the spin skips the ad when the roll is at or under the configured
            // value. With 30, a roll of 25 skips and 31 plays the ad.
            if (app.localStorageSystem.GetInt("firstAdDial") == 0 || Utils.CountRoundRandom(0, 100) <= percentage)
            {
                app.cpsSystem.EventRequest("100029", "1");
                app.tipsSystem.Show("运气爆棚！免除本次广告~");
                doLottery();   
            }
            else
            {
                app.cpsSystem.ExtraRequest("100028", "1");
                app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
                {
                    // The spin runs only when the callback reports isOver, so an unfinished ad
                    // draws nothing.
                    if (isOver)
                    {
                        app.cpsSystem.ExtraRequest("100008", "1");
                        doLottery();
                    }
                });
            }
            // This is set on every ad-path click, skipped or not, so only the first such click
            // gets the guaranteed skip.
            app.localStorageSystem.SetInt("firstAdDial", 1);
        }
    }
    
    private void doLottery()
    {
        app.cpsSystem.EventRequest("100001", "1");
        // The buttons stay disabled until showReward runs, so no second spin or close can start
        // while the pointer turns.
        setBtnState(false);
        LotteryConfig lotteryResult = Utils.CalcWeightSection(rotateConfigs);
        var index = lotteryResult.ID - 1;
        int angle = angles[index];
        // The pointer stops within 25 degrees of the slot centre, inside its 60-degree sector. The
        // int Random.Range excludes the maximum, so ID 2 gives -85 to -36.
        var minAngle = angle - 25;
        var maxAngle = angle + 25;
        var rnd = Random.Range(minAngle, maxAngle);
        // The target is absolute, and FastBeyond360 makes the 3-second tween cover the full turns
        // instead of the shortest path.
        rollPointer.transform.DORotate(new Vector3(0, 0, rotateCount + rnd), 3f, RotateMode.FastBeyond360);
        RewardInfo rewardInfo = new RewardInfo();
        rewardInfo.ItemId = lotteryResult.ItemId;
        rewardInfo.Count = new BigInteger(lotteryResult.ItemNum);
        List<RewardInfo> rewardList = new List<RewardInfo>();
        ItemConfig itemConfig;
        app.configData.itemConfig.TryGetValue(lotteryResult.ItemId, out itemConfig);//奖励ID
        int getType = 0;
        int boxType = 0;
        // A chest is opened at once. Its Icon string is parsed as an int box type. Each Param
        // entry names a box pool, which is filtered to entries with no level range or one
        // containing the user's level, and one item is drawn from it by weight.
        if (itemConfig!=null && itemConfig.Type == ItemType.Chest )
        {
            getType = 1;
            boxType = int.Parse(itemConfig.Icon);
            for (var j = 0; j < itemConfig.Param.Count; j++)
            {
                rewardInfo = new RewardInfo();
                var box = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[itemConfig.Param[j]].FindAll(box => box.LevelRange.Count==0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));
                // A drawn ItemId of 0 adds nothing, so a chest can yield fewer rewards than it has
                // Param entries.
                if (box.ItemId != 0)
                {
                    rewardInfo.ItemId = box.ItemId;
                    rewardInfo.Count = new BigInteger(box.ItemNum);
                    rewardInfo.Level = box.Level;
                    rewardInfo.Quality = box.Quality;
                    rewardList.Add(rewardInfo);
                }
            }
        }
        else
        {
            rewardList.Add(rewardInfo);
        }
        new SaveDialRewardCmd(app).Send().Then(v =>
        {
            rewardData.getType = getType;
            rewardData.rewardList = rewardList;
            rewardData.boxType = boxType;
            // Four seconds leaves room for the three-second spin. Invoke finds showReward by name,
            // so renaming that method must keep this string in step.
            Invoke("showReward", 4);
        });
    }
    
    private void showReward()
    {
        stage.AddSystem(new RewardSystem(rewardData));
        setBtnState(true);
        UpdateView();
        isCompleted = true;
    }

    private void setBtnState(bool isEnable)
    {
        tryAgainBtn.enabled = isEnable;
        closeBtn.enabled = isEnable;
    }
    
    public void OnCloseBtnClick()
    {
        stage.RemoveBean(system);
    }
    
    public override IPromise DoStop()
    {
        // Cancels a pending showReward so it cannot run after the object is destroyed.
        CancelInvoke();
        Destroy(gameObject);
        return base.DoStop();
    }
}
