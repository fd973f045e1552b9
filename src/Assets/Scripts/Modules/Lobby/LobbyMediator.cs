/*
 * Drives the lobby screen's buttons, counters and red-dot badges. DoInit registers the click
 * handlers and the data-change listeners. DoStart moves the guide forward, calls every refresh
 * handler once so the screen matches current data, and joins the per-second update loop. DoStop
 * undoes all of this, including the listeners that checkLvRedPoint, checkedShopFree and
 * OnSelectRoleChange attach while refreshing. Clicks open other systems through stage.AddSystem,
 * and secondUpdate redraws the rank reward countdown each second.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.EventSystems;

public class LobbyMediator : BaseMediator, IDragHandler, UpdateAble
{
	[SerializeField]
	RectTransform adapter;
	[SerializeField]
	private Button startGame;
	[SerializeField]
	private Button startBossGame;
	[SerializeField]
	private Text BossTick;

	[SerializeField]
	private Button addCoin;
	[SerializeField]
	private Button addDiamond;
	[SerializeField]
	private Button setting;
	[SerializeField]
	private Button moreGame;
	[SerializeField]
	private Button levelReward;
	[SerializeField]
	private Button shop;
	[SerializeField]
	private Button equip;
	[SerializeField]
	private Button hero;
	[SerializeField]
	private Button task;
	[SerializeField]
	private Button sign;
	[SerializeField]
	private Button sign2;
	[SerializeField]
	private Image sign2Image;
	[SerializeField]
	private GameObject signTips;
	[SerializeField]
	private Text signTipsTxt;
	[SerializeField]
	private Button dan;
	[SerializeField]
	private Button newbie;
	[SerializeField]
	private Image newbieIcon;
	[SerializeField]
	private Button weaponSkin;
	[SerializeField]
	private Image weaponIcon;
	[SerializeField]
	private Text coinTxt;
	[SerializeField]
	private Text diamondTxt;
	[SerializeField]
	private Button dial;	// 大转盘按钮
	[SerializeField]
	private Text rankTxt;
	[SerializeField]
	private Text rankTime;
	[SerializeField]
	private Button rank;
	[SerializeField]
	private Text lvTxt;
	[SerializeField]
	private Slider expBar;
	[SerializeField]
	private Text danTxt;
	[SerializeField]
	private GameObject starGrid;
	[SerializeField]
	private Image starImg;
	[SerializeField]
	private GameObject RoleImage;
	[SerializeField]
	private Image lv_red;
	[SerializeField]
	private Animation level_reward_ani;	// 等级奖励动画
	[SerializeField]
	private Image sign_red;
	[SerializeField]
	private Image dial_red;
	[SerializeField]
	private Image shop_red;
	[SerializeField]
	private Image task_red;
	[SerializeField]
	private Image equip_red;
	[SerializeField]
	private Image hero_red;
	/// <summary>
	/// The RankInfo whose RANK_CHANGE event this mediator currently listens to; it is swapped
	/// whenever the selected role changes, so only one is subscribed at a time.
	/// </summary>
	RankInfo currentRankInfo;
	/// <summary>
	/// 自适应相关屏幕设置
	/// </summary>
	private void Awake()
	{
		// Pushes the layout up by the banner height and down by the notch height, so the panel
		// clears both the banner ad and the notch.
		ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
		ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
	}
	//初始化
	public override IPromise DoInit()
	{
		// Both sign buttons share signClick; OnSignRewardChange decides which of the two is
		// visible.
		app.touchSystem.Regist(startGame, startGameClick);
		app.touchSystem.Regist(startBossGame, startBossGameClick);
		app.touchSystem.Regist(addCoin, addCoinClick);
		app.touchSystem.Regist(addDiamond, addDiamondClick);
		app.touchSystem.Regist(levelReward, levelRewardClick);
		app.touchSystem.Regist(shop, shopClick);
		app.touchSystem.Regist(equip, equipClick);
		app.touchSystem.Regist(hero, heroClick);
		app.touchSystem.Regist(setting, settingClick);
		app.touchSystem.Regist(moreGame, moreGameClick);
		app.touchSystem.Regist(task, taskClick);
		app.touchSystem.Regist(sign, signClick);
		app.touchSystem.Regist(sign2, signClick);
		app.touchSystem.Regist(dan, danClick);
		app.touchSystem.Regist(dial, onDialBtnClick);
		app.touchSystem.Regist(newbie, OnNewbieClick);
		app.touchSystem.Regist(weaponSkin, OnWeaponSKinClick);
		app.touchSystem.Regist(rank, rankClick);

		app.appData.userInfo.regist(UserInfo.COIND_CHANGE, OnCoinChange);
		app.appData.userInfo.regist(UserInfo.DIAMOND_CHANGE, OnDiamondChange);
		// Level and exp changes share one handler, because the bar's maximum depends on the level
		// and its value on the exp.
		app.appData.userInfo.regist(UserInfo.LEVEL_CHANGE, OnExpChange);
		app.appData.userInfo.regist(UserInfo.EXP_CHANGE, OnExpChange);
		app.appData.userInfo.regist(UserInfo.RANK_CHANGE, OnDanChange);
		app.appData.userInfo.regist(UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
		app.appData.taskData.regist(TaskData.TASK_LIST_CHANGE, OnTaskChange);
		app.appData.itemData.regist(ItemData.ITEM_CHANGE, OnItemChange);

		app.appData.signInfo.regist(SignInfo.DAY_CHANGE, OnSignRewardChange);
		app.appData.userInfo.regist(UserInfo.DIAL_FREE_COUNT, OnDialRewardChange);
		app.appData.userInfo.regist(UserInfo.NEWBIT_EQUIP_TIME, onNewbieEquipChange);

			this.moreGame.gameObject.SetActive(app.platformSystem.platformInfo.IsShowMoreGameBtn);

		// Shows the role image 0.1 seconds after init rather than at once; CancelInvoke in DoStop
		// drops this if the mediator stops first.
		Invoke("showRoleImage", 0.1f);
		return base.DoInit();
	}
	//启动
	public override IPromise DoStart()
	{
		// Raises the guide index by at most one stage per lobby start: 0–3 become 4, 4–5 become 6
		// and 6–9 become 10, each saved and committed. For example, index 0 only reaches 4 on the
		// first start, not 10.
		if(app.appData.guideData.guideIndex < 4)
		{
			app.appData.guideData.guideIndex = 4;
			new SaveGuideDataCmd(app).Send();
			app.appData.guideData.commit();
		}
		else if(app.appData.guideData.guideIndex < 6)
		{
			app.appData.guideData.guideIndex = 6;
			new SaveGuideDataCmd(app).Send();
			app.appData.guideData.commit();
		}
		else if(app.appData.guideData.guideIndex < 10)
		{
			app.appData.guideData.guideIndex = 10;
			new SaveGuideDataCmd(app).Send();
			app.appData.guideData.commit();
		}
		// The handlers only react to later changes, so each is called once here to fill the screen
		// with current values.
		OnCoinChange();
		OnDiamondChange();
		OnExpChange();
		OnDanChange();
		OnLvRewardChange();
		OnSignRewardChange();
		OnDialRewardChange();
		OnShopRewardChange();
		OnTaskChange();
		OnItemChange();
		onNewbieEquipChange();
		OnSelectRoleChange();
		app.updateSystem.regist(this);
		return base.DoStart();
	}

	public override IPromise DoStop()
	{
		base.CancelInvoke();
		app.updateSystem.unregist(this);
		app.appData.userInfo.unregist(UserInfo.LEVEL_CHANGE, OnExpChange);
		app.appData.userInfo.unregist(UserInfo.EXP_CHANGE, OnExpChange);
		app.appData.userInfo.unregist(UserInfo.COIND_CHANGE, OnCoinChange);
		app.appData.userInfo.unregist(UserInfo.DIAMOND_CHANGE, OnDiamondChange);
		app.appData.userInfo.unregist(UserInfo.RANK_CHANGE, OnDanChange);
		app.appData.userInfo.unregist(UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
		app.appData.taskData.unregist(TaskData.TASK_LIST_CHANGE, OnTaskChange);

		app.appData.signInfo.unregist(SignInfo.DAY_CHANGE, OnSignRewardChange);
		app.appData.userInfo.unregist(UserInfo.DIAL_FREE_COUNT, OnDialRewardChange); 
		app.appData.userInfo.unregist(UserInfo.NEWBIT_EQUIP_TIME, onNewbieEquipChange);
		app.appData.itemData.unregist(ItemData.ITEM_CHANGE, OnItemChange);

		// checkedShopFree and checkLvRedPoint register on every shop and level reward entry, so
		// those listeners are removed here entry by entry.
		int len = app.appData.shopItemsData.shopItemDatas.Count;
		for(int i = 0; i < len; i++)
		{
			ShopItemInfo shopItemInfo = app.appData.shopItemsData.shopItemDatas[i];
			if(shopItemInfo != null)
			{
				shopItemInfo.unregist(ShopItemInfo.ITEM_CHANGE, OnShopRewardChange);
			}
		}

		len = app.appData.levelRewardData.list.Count;
		for(int i = 0; i < len; i++)
		{
			LevelRewardInfo levelRewardInfo = app.appData.levelRewardData.list[i];
			if(levelRewardInfo != null)
			{
				levelRewardInfo.unregist(LevelRewardInfo.STATE_CHANGE, OnLvRewardChange);
			}
		}

		if(this.currentRankInfo != null)
		{
			this.currentRankInfo.unregist (RankInfo.RANK_CHANGE, OnRankChange);
		}

		return base.DoStop();
	}

	void OnCoinChange(params object[] args)
	{
		// Skips the update when the coin text object has already been destroyed, for example if a
		// coin change fires while the lobby is being torn down.
		if(!this.coinTxt.IsDestroyed())
		{
			this.coinTxt.text = BigNumUtils.ToString(app.appData.userInfo.coin, 2);
		}
	}

	void OnDiamondChange(params object[] args)
	{
		diamondTxt.text = "" + app.appData.userInfo.diamonds;
	}

	void OnExpChange(params object[] args)
	{
		this.lvTxt.text = app.appData.userInfo.level + "";
		// Level rewards are indexed from zero, so level 1 reads list[0]. The level must lie
		// between 1 and the list count, and the bar's maximum is the exp needed at that level.
		int maxExp = app.appData.levelRewardData.list[app.appData.userInfo.level - 1].config.Exp;
		this.expBar.maxValue = maxExp;
		this.expBar.value = app.appData.userInfo.exp;
	}

	void OnDanChange(params object[] args)
	{
		// Looks up the rank reward entry whose config ID matches the user's current dan; the code
		// below assumes an entry is found.
		DanRewardInfo currentInfo = app.appData.danRewardData.list.Find(
			delegate (DanRewardInfo reward)
			{
				return reward.config.ID == app.appData.userInfo.Dan;
			}
		);
		int star = 1;
		// Destroy is deferred to the end of the frame, so childCount stays fixed during this loop
		// and every old star is removed.
		for (int i = 0; i < starGrid.transform.childCount; i++)
		{
			Destroy(starGrid.transform.GetChild(i).gameObject);
		}
		// Draws one star per star slot of the dan, filled up to DanStar. With Star = 3 and DanStar
		// = 2, slots 1 and 2 get lobby_star1 and slot 3 gets lobby_star2.
		for(int i = 0; i < currentInfo.config.Star; i++)
		{
			Image img = Instantiate(starImg, starGrid.transform);
			if(app.appData.userInfo.DanStar >= i + 1)
			{
				star = 1;
			}else {
				star = 2;
			}
			img.sprite = app.assetSystem.LoadLobbySpriteAsset("lobby_star" + star);
			img.gameObject.SetActive(true);
		}
		dan.transform.GetComponent<Image>().sprite = app.assetSystem.LoadDanIconAsset(currentInfo.config.Icon, false);
		danTxt.text = currentInfo.config.Name;

		dan.gameObject.SetActive(true);
	}

	void OnSelectRoleChange(params object[] args)
	{
		RoleInfo roleInfo = app.appData.roles.Find(
			delegate (RoleInfo r)
			{
				return r.roleId == app.appData.userInfo.roldId;
			}
		);
		// Equipment slot 0 holds the weapon. Its equipped skin icon is preferred, and the weapon's
		// own icon is used when no skin of that weapon type is in use.
		ItemInfo weapon = roleInfo.equipInfos[0].itemInfo;
		WeaponSkinInfo weaponSkinInfo = app.appData.weaponSkinData.GetUsedSkinByType(weapon.config.WeaponType);
		if(weaponSkinInfo != null)
		{
			weaponIcon.sprite = app.assetSystem.LoadItemIconAsset(weaponSkinInfo.config.Icon);
		}else{
			weaponIcon.sprite = app.assetSystem.LoadItemIconAsset(weapon.config.Icon);
		}

		// Unsubscribes from the previous role's RankInfo before picking the new one, so rank
		// updates from the old career stop reaching this text.
		if(this.currentRankInfo != null)
		{
			this.currentRankInfo.unregist (RankInfo.RANK_CHANGE, OnRankChange);
		}

		// Picks, from the current rank type's list for the role's career, the entry whose config
		// is null, then refreshes the rank text from it straight away.
		this.currentRankInfo = app.appData.rankData.rankByType[app.appData.rankData.RankType][roleInfo.config.Career].Find (
			delegate (RankInfo info)
			{
				return info.config == null;
			}
		);
		this.currentRankInfo.regist (RankInfo.RANK_CHANGE, OnRankChange);
		OnRankChange ();
	}

	void OnRankChange(params object[] args)
	{
		rankTxt.text = currentRankInfo.Rank.ToString ();
	}

	void OnLvRewardChange(params object[] args)
	{
		bool flag = checkLvRedPoint();
		lv_red.gameObject.SetActive(flag);
		// The animation is shown and played only together with the level reward red dot.
		level_reward_ani.gameObject.SetActive(flag);
		level_reward_ani.Play();
	}

	void OnSignRewardChange(params object[] args)
	{
		// lastSignTime is read as DateTime ticks. The red dot shows only while fewer than 7 days
		// have been signed and nothing has been signed today.
		bool isSameDay = Utils.SameDay(DateTime.Now, new DateTime(app.appData.signInfo.lastSignTime));
		sign_red.gameObject.SetActive((app.appData.signInfo.day < 7) && (!isSameDay));
		// Chooses which day's config to display: today's entry if already signed, otherwise the
		// next one. With day = 3 and not signed today, index is 4; with day = 7 and not signed
		// today, index is 8 and the whole sign area is hidden.
		int index = isSameDay ? app.appData.signInfo.day : app.appData.signInfo.day + 1;
		if(index > 7)
		{
			sign.gameObject.SetActive(false);
			sign2.gameObject.SetActive(false);
			signTips.gameObject.SetActive(false);
			return;
		}
		SignConfig signConfig = app.configData.signConfig[index];
		if(isSameDay)
		{
			// The literal string "null" in the config marks a missing icon or tip. With no icon
			// the plain sign button shows; otherwise sign2 shows the configured sprite at its
			// native size.
			sign.gameObject.SetActive(signConfig.SignedIcon == "null");
			sign2.gameObject.SetActive(signConfig.SignedIcon != "null");
			signTips.gameObject.SetActive(signConfig.SignedTips != "null");
			if(signTips.activeSelf)
			{
				signTipsTxt.text = signConfig.SignedTips;
			}
			if(sign2.gameObject.activeSelf)
			{
				sign2Image.sprite = app.assetSystem.LoadLobbySpriteAsset(signConfig.SignedIcon);
				sign2Image.SetNativeSize();
			}
		}else{
			sign.gameObject.SetActive(signConfig.Icon == "null");
			sign2.gameObject.SetActive(signConfig.Icon != "null");
			signTips.gameObject.SetActive(signConfig.Tips != "null");
			if(signTips.activeSelf)
			{
				signTipsTxt.text = signConfig.Tips;
			}
			if(sign2.gameObject.activeSelf)
			{
				sign2Image.sprite = app.assetSystem.LoadLobbySpriteAsset(signConfig.Icon);
				sign2Image.SetNativeSize();
			}
		}
	}

	void OnDialRewardChange(params object[] args)
	{
		ItemInfo item = app.appData.itemData.items.Find(
			delegate (ItemInfo info)
			{
				return info.config.ID == 20001;
			}
		);

		// The dial badge is lit by free spins or by a held stack of item 20001; OnItemChange
		// repeats this check because item counts change through a different event.
		dial_red.gameObject.SetActive((app.appData.userInfo.dialFree > 0)  || (item != null && item.count > 0));
	}

	void OnShopRewardChange(params object[] args)
	{
		bool flag = checkedShopFree();
		shop_red.gameObject.SetActive(flag);
	}

	void OnTaskChange(params object[] args)
	{
		task_red.gameObject.SetActive(app.appData.taskData.HasCompletedTask());
	}

	void onNewbieEquipChange(params object[] args)
	{
		newbie.gameObject.SetActive(app.appData.userInfo.IsShowNewbieEquip());
		// With newbieEquipTime at 0 the first sprite is used; afterwards even counts use one
		// sprite and odd counts another.
		if(app.appData.userInfo.newbieEquipTime == 0)
		{
			newbieIcon.GetComponent<Image>().sprite = app.assetSystem.LoadLobbySpriteAsset("xinshoutaozhuang");
		}else{
			newbieIcon.GetComponent<Image>().sprite = app.assetSystem.LoadLobbySpriteAsset((app.appData.userInfo.newbieEquipTime % 2 == 0) ? "jiptaozhuang" : "jiezhi");
		}
	}

	void OnItemChange(params object[] args)
	{
		RoleInfo roleInfo = app.appData.roles.Find(
			delegate (RoleInfo r)
			{
				return r.roleId == app.appData.userInfo.roldId;
			}
		);

		// The equip badge lights up for the first slot where a matching item exists and either the
		// slot is empty or the equipped item's fight is below the best candidate's.
		bool needEquipRed = false;

		for(int i = 0; i < roleInfo.equipInfos.Count; i++)
		{
			EquipType type = EquipInfo.GetTypeByPos(i);
			List<ItemInfo> items = app.appData.itemData.GetEquipByTypeAndCareer(type, roleInfo.config.Career);
			if (items.Count > 0)
			{
				if (roleInfo.equipInfos [i].itemInfo == null)
				{
					needEquipRed = true;
					break;
				}
				// Sorts candidates by fight in descending order, so items[0] is the strongest.
				// With candidates at 50 and 80 and 50 equipped, 50 < 80 lights the badge.
				items.Sort (delegate(ItemInfo x, ItemInfo y) {
					return y.fight - x.fight;
				});
				if (roleInfo.equipInfos [i].itemInfo.fight < items [0].fight) {
					needEquipRed = true;
					break;
				}
			}
		}
		equip_red.gameObject.SetActive(needEquipRed);

		ItemInfo itemInfo = app.appData.itemData.items.Find(
			delegate (ItemInfo item)
			{
				return item.config.ID == 20001;
			}
		);

		dial_red.gameObject.SetActive((app.appData.userInfo.dialFree > 0) || (itemInfo != null && itemInfo.count > 0));

		// boss_ticket_time stores the day of the last free boss entry. If that is today, the label
		// shows the held count of item 20006; otherwise it shows the daily free text.
		bool flag = Utils.SameDay(app.localStorageSystem.GetDate("boss_ticket_time"), DateTime.Now);

		if (flag) 
		{
			ItemInfo item = app.appData.itemData.items.Find (
				delegate(ItemInfo info) {
					return info.config.ID == 20006;
				}
			);
			if (item == null)
			{
				BossTick.text = "剩余门票:0";
			} 
			else 
			{
				BossTick.text = "剩余月饼:" + item.count;
			}
		}
		else
		{
			BossTick.text = "每日免费";
		}
	}

	private void showRoleImage()
	{
		RoleImage.SetActive(true);
	}

	#region 点击函数
	public void startGameClick()
	{
		// The battle-scene flag is set before entering PvP. If guide step 10 is active, it is
		// closed and saved first.
		app.appData.mergeData.isInBattleSence = true;
		if(app.appData.guideData.isInStep(10))
		{
			app.appData.guideData.closeIndex = 10;
			new SaveGuideDataCmd(app).Send();
			app.appData.guideData.commit();
			app.cpsSystem.EventRequest("23","1");
		}
		BattleFlowUtils.EnterPvp(app);
	}

	void startBossGameClick()
	{
		// The first boss entry each day is free and only stamps today's date; later entries that
		// day cost one boss ticket, which is decremented, committed and saved before the battle
		// starts.
		if(!Utils.SameDay (app.localStorageSystem.GetDate("boss_ticket_time"), DateTime.Now))
		{
			app.localStorageSystem.SetDate ("boss_ticket_time", DateTime.Now);
			app.appData.mergeData.isInBattleSence = true;
			app.cpsSystem.ExtraRequest("51001","1");
			BattleFlowUtils.TrialAndBattle(app, BattleType.Boss, BattleModelType.Primary);
		} 
		else 
		{
			ItemInfo ticket = app.appData.itemData.GetItemByType(ItemType.Boss_Ticket);
			if(ticket != null && ticket.count > 0)
			{
				ticket.count -= 1;
				ticket.commit();
				new SaveItemInfoCmd(app).Send();
				app.appData.mergeData.isInBattleSence = true;
				app.cpsSystem.ExtraRequest("51001","1");
				BattleFlowUtils.TrialAndBattle(app, BattleType.Boss, BattleModelType.Primary);
			}else{
				// Without a ticket, the ticket popup opens only if its last shown date in
				// boss_ticket is not today; otherwise a tip is shown.
				if(!Utils.SameDay(DateTime.Now, app.localStorageSystem.GetDate("boss_ticket")))
				{
					// 每日一次对战获取 读取上次弹出时间
                    stage.AddSystem(new BossTicketSystem());
				}
				else
				{
					app.tipsSystem.Show("进行对战或大转盘获得挑战券");
				}
			}
		}
	}

	public void addCoinClick()
	{
        stage.AddSystem(new BuyCoinSystem());
	}

	public void addDiamondClick()
	{
        stage.AddSystem(new BuyDiamondSystem());
	}

	public void levelRewardClick()
	{
        stage.AddSystem(new LevelRewardSystem());
	}

	public void shopClick()
	{
        stage.AddSystem(new TreasureShopSystem());
	}

	public void equipClick()
	{
		// Both the equip and hero buttons open RoleAndEquipSystem; the constructor argument 1 here
		// and 0 in heroClick selects what the system opens with.
		RoleAndEquipData data = new RoleAndEquipData(1);
		stage.AddSystem(new RoleAndEquipSystem(), data);
	}

	public void heroClick()
	{
		if(app.appData.guideData.isInStep(6))
		{
			app.appData.guideData.closeIndex = 6;
			app.appData.guideData.commit();
			app.cpsSystem.EventRequest("20","1");
		}
		RoleAndEquipData data = new RoleAndEquipData(0);
		stage.AddSystem(new RoleAndEquipSystem(), data);
	}

	void settingClick()
	{
        stage.AddSystem(new SettingSystem());
	}

	void moreGameClick()
	{
		app.platformSystem.OpenLeisureArea();
	}

	void taskClick()
	{
		app.cpsSystem.EventRequest("16001","1");
        stage.AddSystem(new TaskSystem());
	}

	public void signClick()
	{
        stage.AddSystem(new SignSystem());
	}

	public void danClick()
	{
        stage.AddSystem(new DanRewardSystem());
	}

	public void onDialBtnClick()
	{
		app.cpsSystem.EventRequest("100006","1");
		stage.AddSystem(new DialSystem());
	}

	void OnNewbieClick()
	{
		app.cpsSystem.EventRequest("","1");
        stage.AddSystem(new NewbieEquipSystem());
	}

	void OnWeaponSKinClick()
	{
		app.cpsSystem.EventRequest("70001","1");
		WeaponSkinSystemData data = new WeaponSkinSystemData();
		RoleInfo roleInfo = app.appData.roles.Find(
			delegate (RoleInfo r)
			{
				return r.roleId == app.appData.userInfo.roldId;
			}
		);
		// Passes the selected role's weapon type so the skin screen opens on that weapon.
		data.defaultWeaponType = roleInfo.equipInfos[0].itemInfo.config.WeaponType;
        stage.AddSystem(new WeaponSkinSystem(), data);
	}

	void rankClick()
	{
		app.cpsSystem.EventRequest("80001","1");
        stage.AddSystem(new RankSystem());
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Ignores drags until this mediator has been attached to a system.
		if (system == null) 
		{
			return;
		}
		UIRoleSystem roleSys = stage.GetBean<UIRoleSystem> ();
		if(roleSys != null)
		{
			UIRoleData data = roleSys.systemData as UIRoleData;
			// Turns the displayed role around the Y axis by the horizontal drag; dragging right by
			// 10 pixels subtracts 10 degrees. commit then notifies the role system of the change.
			data.localEulerAngles = data.localEulerAngles + new Vector3(0, -eventData.delta.x, 0);
			data.commit();
		}
	}
	#endregion

	bool checkLvRedPoint()
	{
		int len = app.appData.levelRewardData.list.Count;
		bool c = false;
		for(int i = 0; i < len; i++)
		{
			LevelRewardInfo info = app.appData.levelRewardData.list[i];
			if(info != null)
			{
				// This runs on every refresh, so the listener is removed before being added again,
				// to keep one subscription per entry instead of stacking them.
				info.unregist(LevelRewardInfo.STATE_CHANGE, OnLvRewardChange);
			}
			info.regist(LevelRewardInfo.STATE_CHANGE, OnLvRewardChange);
			// Once any unlocked reward (ID at or below the user level) has state or state2 still
			// false, the result stays true; the loop continues only to register the remaining
			// entries.
			if(info.ID <= app.appData.userInfo.level && !c)
			{
				c = (!info.state) || (!info.state2);
			}
		}
		return c;
	}

	bool checkedShopFree()
	{
		int len = app.appData.shopItemsData.shopItemDatas.Count;
		bool flag = false;
		for(int i = 0; i < len; i++)
		{
			ShopItemInfo shopItemInfo = app.appData.shopItemsData.shopItemDatas[i];
			if(shopItemInfo != null)
			{
				shopItemInfo.unregist(ShopItemInfo.ITEM_CHANGE, OnShopRewardChange);
			}
			shopItemInfo.regist(ShopItemInfo.ITEM_CHANGE, OnShopRewardChange);
			// Only free and video-priced items count. The badge shows if any of them has
			// receiveStatus 0; like checkLvRedPoint, it re-registers on every entry each time.
			if(shopItemInfo.config.Currency == CurrencyType.Free || shopItemInfo.config.Currency == CurrencyType.Vedio)
			{
				if(!flag)
				{
					flag = shopItemInfo.receiveStatus == 0;
				}
			}
		}
		return flag;
	}

	public void frameUpdate(float delta)
	{
	}

	public void secondUpdate()
	{
		// Converts the time left until RewardTime to whole seconds for clockFormat. Once the
		// reward time has passed, the span is negative.
		TimeSpan span = app.appData.rankData.RewardTime - DateTime.Now;
		rankTime.text = Utils.clockFormat (Convert.ToInt32 (span.TotalSeconds), true);
	}
}
