/*
 * Drives one day cell of the sign-in list. Sign1Mediator creates it and calls setData with a
 * Sign1Info; setData fills icons and counts from that day's config and subscribes OnUpdateUI to
 * the info's STATE_CHANGE event. OnUpdateUI compares the day with the saved sign count to choose a
 * reached look (claimable or claimed) or a locked future look, and starts or resets the chest
 * shake. The free and video buttons go through onFreeClick or onVideoClick to a role reward or an
 * item reward. Both send DoSign1Cmd and open a RewardSystem when it resolves. DoStop undoes the
 * subscriptions and destroys the cell.
 */
using System;
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class Sign1ItemMediator : BaseMediator
{
    [SerializeField]
    Image icon_free;
    [SerializeField]
    Image icon_video;
    [SerializeField]
    Text num_free;
    [SerializeField]
    Text num_video;
    [SerializeField]
    Button btn_nomal;
    [SerializeField]
    Button btn_video;
    [SerializeField]
    GameObject red_free;
    [SerializeField]
    GameObject red_video;
    [SerializeField]
    GameObject line;
    [SerializeField]
    Text levelNode;
    [SerializeField]
    Image cricleImage;
    [SerializeField]
    Image free_finish;
    [SerializeField]
    Image ad_finish;
    [SerializeField]
    Sprite[] dayBgSprites = new Sprite[2]; // 0-不能签到 1-已签到或能签到
    [SerializeField]
    Text unlockTxt;
    [SerializeField]
    Text lockTxt;
    [SerializeField]
    Image ad_unlock;
    [SerializeField]
    Image free_unlock;
    [SerializeField]
    GameObject freeLock;
    [SerializeField]
    GameObject videoLock;
    [SerializeField]
    Animation freeBox;
    [SerializeField]
    Animation vedioBox;
    /// <summary>
    /// Cached "shake" states of the two chest animations, taken in setData; OnUpdateUI enables them
    /// to shake a chest or rewinds and disables them to stop it.
    /// </summary>
    AnimationState freeBoxState;
    AnimationState videoBoxState;
    
    Sign1Info _sign1Info;
    SignConfig _config;
    int _index;
    public override IPromise DoInit()
    {
        return base.DoInit();
    }
    /// <summary>
    /// Call once per cell before it is shown: it caches the animation states, fills labels and
    /// icons, syncs the claim flags with the role's unlock status and hooks up the buttons. The
    /// listeners added here are removed only in DoStop.
    /// </summary>
    public void setData(Sign1Info data)
    {
        freeBoxState = freeBox["shake"];
        videoBoxState = vedioBox["shake"];
        _index = data.day;
        app.configData.signConfig.TryGetValue(data.day, out _config);
        _sign1Info = data;
        // OnUpdateUI reruns each time this info raises STATE_CHANGE, so the cell follows later
        // claims.
        _sign1Info.regist(Sign1Info.STATE_CHANGE, OnUpdateUI);
        
        levelNode.text = _sign1Info.day.ToString();
        // Each count shows the first entry of its side; on a hero day both labels are replaced by
        // role names below.
        if (_sign1Info.config.Items.Count>0)
        {
            num_free.text = _sign1Info.config.Nums[0].ToString();
        }
        if (_sign1Info.config.VedioRewardNums.Count>0)
        {
            num_video.text = _sign1Info.config.VedioRewardNums[0].ToString();
        }
        // 如果是英雄
        if (app.configData.roleConfig.ContainsKey(data.config.Items[0]))
        {
            // Hero day: Items[0] is a role ID, and VedioRewards[0] is also looked up as a role.
            // Both sides show role icons and names, and the lock overlays are shown.
            RoleConfig roleConfig = app.configData.roleConfig[data.config.Items[0]];
            icon_free.sprite = app.assetSystem.LoadRoleIconAsset(roleConfig.Icon);
            roleConfig = app.configData.roleConfig[data.config.VedioRewards[0]];
            icon_video.sprite = app.assetSystem.LoadRoleIconAsset(roleConfig.Icon);
            num_free.text = app.configData.roleConfig[data.config.Items[0]].Name;
            num_video.text = roleConfig.Name;
            isShowLock(true);
        }
        else
        {
            // Item day: the lock overlays are hidden. Item 888 uses the sign-in gem sprite instead
            // of its item icon, on either side.
            isShowLock(false);
            ItemConfig itemConfig = app.configData.itemConfig[data.config.Items[0]];
            if (itemConfig.ID==888)//宝石
            {
                icon_free.sprite = app.assetSystem.LoadSign1SpriteAsset("sign1_gem");
            }
            else
            {
                icon_free.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
            }
            itemConfig = app.configData.itemConfig[data.config.VedioRewards[0]];
            if (itemConfig.ID==888)
            {
                icon_video.sprite = app.assetSystem.LoadSign1SpriteAsset("sign1_gem");
            }
            else
            {
                icon_video.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
            }
        }
        // On hero days the role's status drives the claim flags: 1 marks the free side claimed,
        // and 2 marks both. For example, status 2 sets state and state2 to true. Item days get -1,
        // which leaves the flags as they are.
        if (CheckIsUnLocked()>=1)
        {
            _sign1Info.state = true;
            if (CheckIsUnLocked()>=2)
            {
                _sign1Info.state2 = true;
            }
        }

        btn_nomal.onClick.AddListener(onFreeClick);
        btn_video.onClick.AddListener(onVideoClick);
        // Draws the first look; later redraws come through the STATE_CHANGE subscription.
        OnUpdateUI(null);
    }
    /// <summary>
    /// signDay is the number of days already signed. If the last sign was not today, the next day
    /// counts as reached as well. Example: signDay 3 with a last sign yesterday gives 4, so days
    /// 1–4 use the reached look and day 5 onward the locked one. With the last sign today, only
    /// days 1–3 are reached.
    /// </summary>
    void OnUpdateUI(params object[] args)
    {
        int signDay = app.appData.sign1Data.signDay;
        // lastSignTime is read as DateTime ticks.
        bool isOnDay = Utils.SameDay(DateTime.Now,new DateTime(app.appData.sign1Data.lastSignTime));
        signDay = isOnDay ? signDay : signDay + 1;
        if (_sign1Info.day <= signDay)
        {
            // 当天或者之前的
            cricleImage.sprite = dayBgSprites[1];
            line.SetActive(true);
            // The finished marks and red dots mirror the claim flags. A claimed side shows its
            // mark; an unclaimed side shows a red dot and keeps its button enabled.
            free_finish.gameObject.SetActive(_sign1Info.state);
            ad_finish.gameObject.SetActive(_sign1Info.state2);
            red_free.SetActive(!_sign1Info.state);
            red_video.SetActive(!_sign1Info.state2);
            SetInteractable(btn_nomal, !_sign1Info.state,true);
            SetInteractable(btn_video, !_sign1Info.state2,false);
            ItemConfig itemConfig;
            // On hero days Items[0] has no item entry, so itemConfig stays null and both chests
            // are reset below.
            app.configData.itemConfig.TryGetValue(_sign1Info.config.Items[0], out itemConfig);
            if (itemConfig!=null)
            {
                // Only chest rewards shake, and each side shakes only while it is unclaimed.
                if (itemConfig.Type == ItemType.Chest)
                {
                    if (!_sign1Info.state)
                    {
                        freeBoxState.enabled = true;
                    }
                    else
                    {
                        // Rewinding to time 0 and sampling puts the chest back in its first pose
                        // before the state is disabled, so it doesn't stop mid-shake.
                        freeBoxState.time = 0;
                        freeBox.Sample();
                        freeBoxState.enabled = false;
                    }
                    if (!_sign1Info.state2)
                    {
                        videoBoxState.enabled = true;
                    }
                    else
                    {
                        videoBoxState.time = 0;
                        vedioBox.Sample();
                        videoBoxState.enabled = false;
                    }
                }
                else
                {
                    freeBoxState.time = 0;
                    freeBox.Sample();
                    freeBoxState.enabled = false;
                    videoBoxState.time = 0;
                    vedioBox.Sample();
                    videoBoxState.enabled = false;
                }
            }
            else
            {
                freeBoxState.time = 0;
                freeBox.Sample();
                freeBoxState.enabled = false;
                videoBoxState.time = 0;
                vedioBox.Sample();
                videoBoxState.enabled = false;
            }
        }
        else
        {
            //当天之后还没签到
            SetInteractable(btn_nomal, false,true);
            SetInteractable(btn_video, false,false);
            red_free.SetActive(false);
            red_video.SetActive(false);
            // Days not yet reached: both buttons are disabled and dimmed, the red dots and
            // connecting line are hidden, the unreached background is used and any shake is reset.
            cricleImage.sprite = dayBgSprites[0];
            line.SetActive(false);
            freeBoxState.time = 0;
            freeBox.Sample();
            freeBoxState.enabled = false;
            videoBoxState.time = 0;
            vedioBox.Sample();
            videoBoxState.enabled = false;
        }
        
    }

    /// <summary>
    /// Shows or hides all lock overlays and texts together; setData passes true only on hero days.
    /// </summary>
    private void isShowLock(bool isShow)
    {
        free_unlock.gameObject.SetActive(isShow);
        unlockTxt.gameObject.SetActive(isShow);
        lockTxt.gameObject.SetActive(isShow);
        freeLock.SetActive(isShow);
        videoLock.SetActive(isShow);
    }

    /// <summary>
    /// Routes the free claim by what Items[0] is. An item goes through BtnReceiveClick with its
    /// type, a role through getRoleReward, and an ID found in neither table does nothing.
    /// </summary>
    public void onFreeClick()
    {
        if (app.configData.itemConfig.ContainsKey(_sign1Info.config.Items[0])) // 个性化
        {
            ItemConfig itemConfig = app.configData.itemConfig[_sign1Info.config.Items[0]];
            BtnReceiveClick((int)itemConfig.Type);
        }
        else if (app.configData.roleConfig.ContainsKey(_sign1Info.config.Items[0])) // 英雄
        {
            getRoleReward(false);
        }

    }
    
    public void onVideoClick()
    {
        // Only a hero whose role status is 0 blocks the video claim; item days get -1 and pass.
        if (CheckIsUnLocked()==0)
        {
            app.tipsSystem.Show("先解锁英雄");
            return;
        }
        // The reward is granted only when the ad callback reports isOver. Item rewards pass index
        // 1, so GetitemReward reads the video lists.
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if (isOver)
            {
                if (app.configData.itemConfig.ContainsKey(_sign1Info.config.VedioRewards[0])) // 个性化
                {
                    ItemConfig itemConfig = app.configData.itemConfig[_sign1Info.config.VedioRewards[0]];
                    BtnReceiveClick((int)itemConfig.Type,1);
                }
                else if (app.configData.roleConfig.ContainsKey(_sign1Info.config.VedioRewards[0])) // 英雄
                {
                    getRoleReward(true);
                }
            }
        });
    }

    /// <summary>
    /// 检查是否解锁  -1 ：不存在 0：未解锁 1：免费解锁 2：视频解锁
    /// </summary>
    /// <returns></returns>
    private int CheckIsUnLocked()
    {
        // Finds the player's RoleInfo for the video side's role and returns its status.
        if (app.configData.roleConfig.ContainsKey(_sign1Info.config.VedioRewards[0])) // 英雄
        {
            int id = _sign1Info.config.VedioRewards[0];
            RoleInfo roleInfo = app.appData.roles.Find((info => { return info.roleId == id; }));
            return roleInfo.status;
        }

        return -1;
    }

    /// <summary>
    /// Builds a single role reward whose count comes from Nums or VedioRewardNums and whose ID
    /// comes from Items or VedioRewards. After DoSign1Cmd resolves, it opens a RewardSystem with
    /// rewardType 1 for video or 0 for free.
    /// </summary>
    private void getRoleReward(bool isVideo)
    {
        int num = isVideo
            ? _sign1Info.config.VedioRewardNums[0]
            : _sign1Info.config.Nums[0];
        int roleId = isVideo
            ? _sign1Info.config.VedioRewards[0]
            : _sign1Info.config.Items[0];
        List<RewardInfo> rewardInfos = new List<RewardInfo>();
        RewardInfo rewardInfo = new RewardInfo();
        rewardInfo.Count = num;
        rewardInfo.ItemId = roleId;
        int getType = 0;
        rewardInfos.Add(rewardInfo);
        new DoSign1Cmd(app)
            .Send(_sign1Info,isVideo)
            .Then((v) => 
            {
                RewardData rewardData = new RewardData();
                rewardData.rewardType = isVideo ? 1 : 0;
                rewardData.getType = getType;
                rewardData.rewardList = rewardInfos;
                
                stage.AddSystem(new RewardSystem(rewardData));
                
            });
    }
    
    /// <summary>
    /// Only item types 1, 2, 3, 6, 9 and 10 are granted; types 4, 5, 7, 8 and any others do
    /// nothing. index 0 is the free side and 1 is the video side.
    /// </summary>
    private void BtnReceiveClick(int type,int index=0)
    {
        switch (type)
        {
            // 1钻石 2金币 3体力 4人物 5道具，6称号 7皮肤 8气泡 9头像框 10宝箱
            case 1:
            case 2:
            case 3:
            case 6:
            case 9:
            case 10:
                GetitemReward(index);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Pairs each reward ID with the count at the same index, so the count list must be at least as
    /// long as the ID list. It then sends DoSign1Cmd, flagged as video when index is 1, and opens a
    /// RewardSystem on success.
    /// </summary>
    public void GetitemReward(int index)
    {
        List<RewardInfo> rewardInfos = new List<RewardInfo>();
        int day = app.appData.sign1Data.signDay;
        int getType = 0;
        int boxType = 0;
        if (index == 0)//免费
        {
            for (int i = 0; i < _sign1Info.config.Items.Count; i++)
            {
                RewardInfo info = new RewardInfo();
                info.Count = _sign1Info.config.Nums[i];
                info.ItemId = _sign1Info.config.Items[i];
                // The last entry sets boxType: 1001 if that ID is 1001, otherwise 1002, even for
                // non-box entries.
                boxType = info.ItemId == 1001 ? 1001 : 1002;
                if (info.ItemId == 1001 || info.ItemId == 1002)
                {
                    // getType stays 0 in this method, so box items 1001 and 1002 are opened into
                    // their contents by getRewardInfo instead of being added as boxes.
                    if (getType != 1)
                    {
                        int id = info.ItemId;
                        int _num = _sign1Info.config.Nums[i];
                        getRewardInfo(_num, id, rewardInfos);
                    }
                    else
                    {
                        rewardInfos.Add(info);
                    }
                }
                else
                {
                    rewardInfos.Add(info);
                }
            }
        }
        else//视频
        {
            for (int i = 0; i < _sign1Info.config.VedioRewards.Count; i++)
            {
                RewardInfo info = new RewardInfo();
                info.Count = _sign1Info.config.VedioRewardNums[i];
                info.ItemId = _sign1Info.config.VedioRewards[i];
                boxType = info.ItemId == 1001 ? 1001 : 1002;
                if (info.ItemId == 1001 || info.ItemId == 1002)
                {
                    if (getType != 1)
                    {
                        int id = info.ItemId;
                        int _num = _sign1Info.config.VedioRewardNums[i];
                        getRewardInfo(_num, id, rewardInfos);
                    }
                    else
                    {
                        rewardInfos.Add(info);
                    }
                }
                else
                {
                    rewardInfos.Add(info);
                }
            }
        }
        
        new DoSign1Cmd(app)
            .Send(_sign1Info,index == 1)
            .Then((v) => 
            {
                RewardData rewardData = new RewardData();
                rewardData.getType = getType;
                rewardData.rewardList = rewardInfos;
                rewardData.boxType = boxType;
                stage.AddSystem(new RewardSystem(rewardData));
            });
    }
    
    /// <summary>
    /// Sets the button's interactable flag and tints the matching icon and count with the button's
    /// normal or disabled color, so they dim along with it. A null button falls back to a Button on
    /// this GameObject.
    /// </summary>
    public void SetInteractable(Button btn, bool status,bool isFree)
    {
        if (btn == null)
            btn = GetComponent<Button>();

        btn.interactable = status;
        var tar = status ? btn.colors.normalColor : btn.colors.disabledColor;
        if (isFree)
        {
            icon_free.color = tar;
            num_free.color = tar;
        }
        else
        {
            icon_video.color = tar;
            num_video.color = tar;
        }
    }
    
    /// <summary>
    /// Opens count boxes of itemId. For each box and each box ID in the item's Param, it picks one
    /// BoxConfig by weight from those whose LevelRange is empty or holds the player's level. Picks
    /// with ItemId 0 add nothing. Example: count 2 with three box IDs gives up to six rewards.
    /// </summary>
    private void getRewardInfo(int count, int itemId, List<RewardInfo> list)
    {
        ItemConfig itemConfig = app.configData.itemConfig[itemId];
        for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < itemConfig.Param.Count; j++)
            {
                RewardInfo info = new RewardInfo();
                BoxConfig boxConfig = Utils.GetItemByWeight<BoxConfig>(
                    app.configData.boxByBoxIdConfigs[(itemConfig.Param[j])].FindAll(box =>
                    {
                        return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0;
                    }));
                if (boxConfig.ItemId != 0)
                {
                    info.ItemId = boxConfig.ItemId;
                    info.Count = boxConfig.ItemNum;
                    info.Level = boxConfig.Level;
                    info.Quality = boxConfig.Quality;
                    list.Add(info);
                }
            }
        }
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    /// <summary>
    /// Undoes setData's subscription and button listeners before destroying the cell.
    /// </summary>
    public override IPromise DoStop()
    {
        _sign1Info.unregist(Sign1Info.STATE_CHANGE, OnUpdateUI);
        btn_nomal.onClick.RemoveListener(onFreeClick);
        btn_video.onClick.RemoveListener(onVideoClick);
        GameObject.Destroy(gameObject);
        return base.DoStop();
    }

    void onCloseClick()
    {
        stage.RemoveBean(system);
    }
}
