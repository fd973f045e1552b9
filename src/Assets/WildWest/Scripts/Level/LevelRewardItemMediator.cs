/*
 * Drives one row of the level-up reward list. The row is bound to a LevelRewardInfo whose free
 * reward (LevelReward) and video reward (VedioRewards) are marked claimed by state and state2.
 * setData binds the row and subscribes to "state-change", so each commit redraws the dots, line,
 * icons and box shake through OnUpdateUI. Item rewards go through GetItemReward, which expands
 * items 1001 and 1002 into weighted box rolls, saves with SaveLevelRewardCmd and then opens a
 * RewardSystem. Role rewards go through getRoleReward. The one-key button claims every unclaimed
 * free reward up to the player's level after a rewarded video.
 */
using System.Collections.Generic;
using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// describe: 冲级奖励item
/// </summary>
public class LevelRewardItemMediator : BaseMediator
{
	/// <summary>
	/// Index 0 is the circle sprite for reached levels; index 1 is for levels above the player's.
	/// </summary>
	[SerializeField]
	private Sprite[]					cricleSprites = new Sprite[2];

	[SerializeField]
	private LevelRewardInfo				rewardData;			//数据对象

	[SerializeField]
	private Image						icon_free;			//免费的icon

	[SerializeField]
	private Image						icon_video;			//视频的icon

	[SerializeField]
	private Text						num_free;			//免费的数目

	[SerializeField]
	private Text						num_video;			//视频的数目

	[SerializeField]
	private Button						btn_nomal;			//一般的按钮

	[SerializeField]
	private Button						btn_video;			//视屏的按钮

	[SerializeField]
	private GameObject					red_free;			//免费红点

	[SerializeField]
	private GameObject					red_video;			//视频红点

	[SerializeField]
	private GameObject					line;				//背景线

	[SerializeField]
	private Text						levelNode;			//当前等级

	[SerializeField]
	private GameObject					getBtnNode;			//一键领取按钮

	[SerializeField]
	private Image						cricleImage;		//圆圈图标

	[SerializeField]
	private Text						unlockTxt;          //解锁文字
	
	[SerializeField]
	private Text						lockTxt;            //无法解锁文字

	//新版图标
	[SerializeField]
	private GameObject					vedio_unlock;        	//视频未解锁
	
	[SerializeField]
	private GameObject					free_unlock;             //免费未解锁

	[SerializeField]
	private GameObject					free_effect;			//free有光效

	[SerializeField]
	private GameObject					vedio_effect;            //视频有光效

	[SerializeField]
	private GameObject					free_cover;				//free遮罩
	
	[SerializeField]
	private GameObject					vedio_cover;             //视频遮罩

	[SerializeField]
	private Image						free_finish;			//free forfree
	
	[SerializeField]
	private Image						vedio_finish;            //视频vedio

	[SerializeField]
	private Animation                   effect;					//解锁特效动画

	[SerializeField]
	private Animation                   boxShake1;				//宝箱动画

	[SerializeField]
	private Animation                   boxShake2;				//宝箱动画

	/// <summary>
	/// These states are cached in setData from each box's "shake" clip; setImg turns them on or
	/// rewinds them.
	/// </summary>
	private AnimationState              shake1;

	private AnimationState              shake2;					//宝箱动画

	public Button btnOneKey;

	public override IPromise DoInit()
	{
		// 一键领取
		app.touchSystem.Regist(btnOneKey, BtnAllAdReceive);

		return base.DoInit();
	}
	
	/// <summary>
	/// 设置数据
	/// </summary>
	public void setData(LevelRewardInfo data)
	{

        // Cached before setImg is called below, because setImg reads them.
        shake1 = boxShake1["shake"];
        shake2 = boxShake2["shake"];

        rewardData = data;
		
		// DoStop removes this subscription.
		rewardData.regist("state-change", OnUpdateUI);

		levelNode.text = rewardData.ID.ToString();

		// These counts are read only when the lists are non-empty. setImg later replaces both
		// texts with role names when the reward is a role.
		if (rewardData.config.LevelRewardNums.Count > 0)
		{
			num_free.text = rewardData.config.LevelRewardNums[0].ToString();
		}
		
		if (rewardData.config.VedioRewardNums.Count > 0)
		{
			num_video.text = rewardData.config.VedioRewardNums[0].ToString();
		}

		// CheckIsUnLocked returns the status of the role given as the video reward, or -1 when
		// that reward is not a role. For example, status 2 sets both state and state2, status 1
		// sets only state, and 0 or -1 leaves the loaded flags as they are.
		if (CheckIsUnLocked() >= 1)
		{
			rewardData.state = true;
			if (CheckIsUnLocked() >= 2)
			{
				rewardData.state2 = true;
			}
		}

		setRed(rewardData);

		setLine(rewardData);
		
		setImg(rewardData);

		registerBtn(rewardData);

	}

	private void OnUpdateUI(object[] args)
	{
		setRed(rewardData);

		setLine(rewardData);

		setImg(rewardData);
	}

	/// <summary>
	/// 设置红点
	/// </summary>
	private void setRed(LevelRewardInfo data)
	{
		// The covers follow the claimed flags whatever the player's level.
		free_cover.SetActive(data.state);
		
		vedio_cover.SetActive(data.state2);
			
			
		// Rows at or below the player's level show a red dot and a glow on each unclaimed side;
		// higher rows show only the locked overlays. For example, a level 5 player on row 5 with
		// state true and state2 false sees only the video dot.
		if (data.ID <= app.appData.userInfo.level)
		{
			red_free.SetActive(!data.state);

			red_video.SetActive(!data.state2);
				
			free_effect.SetActive(!data.state);

			vedio_effect.SetActive(!data.state2);
				
			free_unlock.SetActive(false);

			vedio_unlock.SetActive(false);
		}
		else
		{
			red_free.SetActive(false);

			red_video.SetActive(false);
				
			free_effect.SetActive(false);

			vedio_effect.SetActive(false);
				
			free_unlock.SetActive(true);

			vedio_unlock.SetActive(true);
		}

	}

	/// <summary>
	/// 设置Line
	/// </summary>
	private void setLine(LevelRewardInfo data)
	{
		line.SetActive(data.ID <= app.appData.userInfo.level);
		
		// The one-key button shows only on the row whose ID equals the player's level, and only
		// while some reached row still has an unclaimed free reward.
		getBtnNode.SetActive(data.ID == app.appData.userInfo.level && CheckRewardState());
		
		//图标图标
		if (data.ID <= app.appData.userInfo.level)
		{
			cricleImage.sprite = cricleSprites[0];
			// On reached rows, the unlock effect plays until the free side is claimed.
			effect.gameObject.SetActive(!data.state);
			effect.Play();
		}
		else
		{
			cricleImage.sprite = cricleSprites[1];
			effect.gameObject.SetActive(false);
		}
		
		free_finish.gameObject.SetActive(data.state);
		
		vedio_finish.gameObject.SetActive(data.state2);
	}
	
	/// <summary>
	/// 设置图片
	/// </summary>
	private void setImg(LevelRewardInfo data)
	{
		// Rows with no free reward keep their current icons. A reward id found in roleConfig takes
		// the role branch ahead of itemConfig.
		if (data.config.LevelReward.Count <= 0)
		{
			return;
		}

		ItemConfig itemConfig;

		// The role branch also reads VedioRewards[0] from roleConfig, so both sides must be roles
		// in this case.
		if (app.configData.roleConfig.ContainsKey(data.config.LevelReward[0]))
		{
			var roleConfig = app.configData.roleConfig[data.config.LevelReward[0]];
			
			icon_free.sprite = app.assetSystem.LoadRoleIconAsset(roleConfig.Icon);

			roleConfig = app.configData.roleConfig[data.config.VedioRewards[0]];

			icon_video.sprite = app.assetSystem.LoadRoleIconAsset(roleConfig.Icon);
			
			unlockTxt.gameObject.SetActive(true);
			
			lockTxt.gameObject.SetActive(true);

			num_free.text = app.configData.roleConfig[data.config.LevelReward[0]].Name;

			num_video.text = roleConfig.Name;
		
			// Setting time to 0, sampling, and then disabling puts the box back on its first frame
			// and stops the shake.
			shake1.time = 0;

			boxShake1.Sample();

			shake1.enabled = false;
		
			shake2.time = 0;

			boxShake2.Sample();

			shake2.enabled = false;
		}
		else
		{
			unlockTxt.gameObject.SetActive(false);
			
			lockTxt.gameObject.SetActive(false);

			itemConfig = null;

			if (app.configData.itemConfig.ContainsKey(data.config.LevelReward[0]))
			{
				itemConfig = app.configData.itemConfig[data.config.LevelReward[0]];
			
				icon_free.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);

				// A chest shakes only on a reached row whose side is still unclaimed; in every
				// other case it is rewound to rest.
				if (itemConfig.Type == ItemType.Chest && data.ID <= app.appData.userInfo.level && !data.state)
				{
					shake1.enabled = true;
				}
				else
				{
					shake1.time = 0;

					boxShake1.Sample();

					shake1.enabled = false;
				}
			}

			if (app.configData.itemConfig.ContainsKey(data.config.VedioRewards[0]))
			{
				itemConfig = app.configData.itemConfig[data.config.VedioRewards[0]];

				icon_video.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
				
				if (itemConfig.Type == ItemType.Chest && data.ID <= app.appData.userInfo.level && !data.state2)
				{
					shake2.enabled = true;
				}
				else
				{
					shake2.time = 0;

					boxShake2.Sample();

					shake2.enabled = false;
				}
			}
		}
	}
	
	private void registerBtn(LevelRewardInfo data)
	{
		// Listeners are added only in setData, so a row that is above the player's level when
		// bound gets no click handlers.
		if (data.ID <= app.appData.userInfo.level)
		{
			btn_nomal.onClick.AddListener(onFreeClick);
			
			btn_video.onClick.AddListener(onVideoClick);
		}
	}

	private void onFreeClick()
	{
		if (rewardData.state)
		{
			return;
		}
		
		// The event key is 7100 plus the config ID; for example, ID 12 gives "7112".
		app.cpsSystem.EventRequest((7100 + rewardData.config.ID).ToString(), "1");

		// Here itemConfig is checked before roleConfig, the reverse of the order in setImg.
		if (app.configData.itemConfig.ContainsKey(rewardData.config.LevelReward[0]))
		{
			ItemConfig itemConfig =
				app.configData.itemConfig[rewardData.config.LevelReward[0]];
			
			BtnReceiveClick((int)itemConfig.Type);
		}else if (app.configData.roleConfig.ContainsKey(rewardData.config.LevelReward[0]))
		{
			getRoleReward(false);
        }
	}

	private void onVideoClick()
	{
		if (rewardData.state2)
		{
			return;
		}
		
		// A result of 0 means the video reward is a role whose status is 0; -1, meaning not a
		// role, passes this check.
		if (CheckIsUnLocked() == 0)
		{
			app.tipsSystem.Show("先解锁英雄");
			return;
		}
		
		// The reward is claimed only in the callback when isOver is true, so a skipped ad leaves
		// state2 unchanged.
		app.adSystem.PlayRewardedVideoAd(1, delegate(bool isOver, int i)
		{
			if (isOver)
			{
				app.cpsSystem.ExtraRequest((7200 + rewardData.config.ID).ToString(), "1");
				
				if (app.configData.itemConfig.ContainsKey(rewardData.config.VedioRewards[0]))
				{
					ItemConfig itemConfig =
						app.configData.itemConfig[rewardData.config.VedioRewards[0]];
			
					// Index 1 makes GetItemReward read the video lists.
					BtnReceiveClick((int)itemConfig.Type, 1);
				}
				else if (app.configData.roleConfig.ContainsKey(rewardData.config.VedioRewards[0]))
				{
					getRoleReward(true);
				}
			}
		});
	}

	private int CheckIsUnLocked()
	{
		if (app.configData.roleConfig.ContainsKey(rewardData.config.VedioRewards[0]))
		{
			int roleId = rewardData.config.VedioRewards[0];
			
			RoleInfo roleInfo = app.appData.roles.Find(delegate(RoleInfo info)
			{
				return info.roleId == roleId;
			});

			return roleInfo.status;
		}

		return -1;
	}

	private void getRoleReward(bool isVideo)
	{
		int count = isVideo ? rewardData.config.VedioRewardNums[0] : rewardData.config.LevelRewardNums[0];
		
		int roleId = isVideo ? rewardData.config.VedioRewards[0] : rewardData.config.LevelReward[0];

		List<RewardInfo> list = new List<RewardInfo>();

		RewardInfo rewardInfo = new RewardInfo();

		rewardInfo.Count = count;

		rewardInfo.ItemId = roleId;
		
		list.Add(rewardInfo);
		
		if (isVideo)
		{
			// The shared list is written at position ID - 1, which assumes IDs run 1, 2, 3 and so
			// on in list order.
			app.appData.levelRewardData.list[rewardData.ID - 1].state2 = true;
		}
		else
		{
			app.appData.levelRewardData.list[rewardData.ID - 1].state = true;
		}

		rewardData.commit();


		RewardData data = new RewardData();

		// rewardType is 1 for a video claim and 0 for a free one; getType stays 0 for roles.
		data.rewardType = isVideo ? 1 : 0;

		data.getType = 0;

		data.rewardList = list;

		stage.AddSystem(new RewardSystem(data));

	}

	/// <summary>
	/// 领取按钮
	/// </summary>
	private void BtnReceiveClick(int type, int index = 0)
	{
		// Only item types 1, 2, 3 and 6 lead to a claim; any other type sets no flag and sends no
		// save.
		switch (type)
		{
			case 1:
			case 2:
			case 3:
			case 6:
				GetItemReward(index);
				break;
		}
	}
	
	private void GetItemReward(int index)
	{
		List<RewardInfo> list = new List<RewardInfo>();
		
		int userLevel = app.appData.userInfo.level;

		int rewardType = 0;

		int boxType = 0;

		// Index 0 claims the free lists and any other value claims the video lists. Each Nums list
		// is read at the same index, so it must be at least as long as its reward list.
		if (index == 0)
		{
			int count = rewardData.config.LevelReward.Count;

			for (int i = 0; i < count; i++)
			{
				RewardInfo rewardInfo = new RewardInfo();

				rewardInfo.Count = rewardData.config.LevelRewardNums[i];

				rewardInfo.ItemId = rewardData.config.LevelReward[i];

				// After the loop, boxType reflects the last reward: 1001 when its id is 1001,
				// otherwise 1002.
				boxType = rewardInfo.ItemId == 1001 ? 1001 : 1002;

				app.appData.levelRewardData.list[rewardData.ID - 1].state = true;
		
				rewardData.commit();
				
				// Items 1001 and 1002 are opened at once. getRewardInfo adds their rolled contents
				// instead of the box, and rewardType becomes 1, which is passed as getType.
				if (rewardInfo.ItemId == 1001 || rewardInfo.ItemId == 1002)
				{
					rewardType = 1;
					
					int itemId = rewardInfo.ItemId;
					int count1 = rewardData.config.LevelRewardNums[i];
				
					getRewardInfo(count1, itemId, list);
				}
				else
				{
					list.Add(rewardInfo);
				}
			}

			// The level is padded to two digits; for example, level 7 gives "7107" and level 15
			// gives "7115".
			string lvl = userLevel < 10 ? "0" + userLevel : userLevel.ToString();
			app.cpsSystem.EventRequest("71" + lvl, "1");
		}
		else
		{
			int count = rewardData.config.VedioRewards.Count;

			for (int i = 0; i < count; i++)
			{
				RewardInfo rewardInfo = new RewardInfo();

				rewardInfo.Count = rewardData.config.VedioRewardNums[i];

				rewardInfo.ItemId = rewardData.config.VedioRewards[i];
				
				boxType = rewardInfo.ItemId == 1001 ? 1001 : 1002;

				app.appData.levelRewardData.list[rewardData.ID - 1].state2 = true;

				rewardData.commit();
				
				if (rewardInfo.ItemId == 1001 || rewardInfo.ItemId == 1002)
				{
					rewardType = 1;
					
					int itemId = rewardInfo.ItemId;
					int count1 = rewardData.config.VedioRewardNums[i];
					
					getRewardInfo(count1, itemId, list);
				}
				else
				{
					list.Add(rewardInfo);
				}				
			}

			string lvl = userLevel < 10 ? "0" + userLevel : userLevel.ToString();
			app.cpsSystem.EventRequest("72" + lvl, "1");
		}

		// The RewardSystem opens only after the save promise resolves.
		SaveLevelRewardCmd cmd = new SaveLevelRewardCmd(app);
		
		cmd.Send().Then(delegate(object v)
		{
			RewardData data = new RewardData();

			data.getType = rewardType;

			data.rewardList = list;

			data.boxType = boxType;

			stage.AddSystem(new RewardSystem(data));
		});
	}

	private void getRewardInfo(int count, int itemId, List<RewardInfo> list)
	{
		// itemId must exist in itemConfig. Each Param entry names a box group in
		// boxByBoxIdConfigs.
		ItemConfig itemConfig = app.configData.itemConfig[itemId];
				
		// For each box counted, every group is rolled once by weight. Candidates are the entries
		// with an empty LevelRange or one containing the player's level, and a roll with ItemId 0
		// adds nothing. For example, a count of 2 with two groups gives up to four rewards.
		for (int j = 0; j < count; j++)
		{
			for (int k = 0; k < itemConfig.Param.Count; k++)
			{
				RewardInfo rewardInfo = new RewardInfo();
				
				BoxConfig boxConfig = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[itemConfig.Param[k]].FindAll(delegate (BoxConfig box)
				{
					return box.LevelRange.Count == 0 || (box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0);
				}));
						
				if (boxConfig.ItemId != 0)
				{
					rewardInfo.ItemId = boxConfig.ItemId;
							
					rewardInfo.Count = boxConfig.ItemNum;

					rewardInfo.Level = boxConfig.Level;
					
					rewardInfo.Quality = boxConfig.Quality;
					
					list.Add(rewardInfo);
				}
						
			}
		}
	}

	private void BtnAllAdReceive()
	{
		// 一键领取, 播放激励视频
		app.adSystem.PlayRewardedVideoAd(1, delegate(bool isOver, int adType)
		{
			// Nothing is claimed unless the video finished.
			if (!isOver)
			{
				return;
			}

			// 再次埋点
			app.cpsSystem.ExtraRequest("7004", "1");

			// 隐藏一键领取按钮
			getBtnNode.SetActive(false);

			// 加载所有未领取的奖励
			List<RewardInfo> list = new List<RewardInfo>();

			int count = app.appData.levelRewardData.list.Count;

			int userLevel = app.appData.userInfo.level;

			int rewardType = 0;
			
			// Rows are walked in list order, and each reached row's unclaimed free rewards are
			// claimed. The walk stops after the row whose ID equals the player's level.
			for (int o = 0; o < count; o++)
			{
				LevelRewardInfo levelRewardInfo =
					app.appData.levelRewardData.list[o];

				int count1 = levelRewardInfo.config.LevelReward.Count;

				// 当前等级以下的所有免费还未领取
				if (levelRewardInfo.ID <= userLevel && !levelRewardInfo.state)
				{
					// 各奖励类型
					for (int i = 0; i < count1; i++)
					{
						levelRewardInfo.state = true;
					
						levelRewardInfo.commit();

						// Boxes 1001 and 1002 are rolled the same way getRewardInfo rolls them,
						// once per unit of LevelRewardNums[i].
						if (levelRewardInfo.config.LevelReward[i] == 1001 ||
						    levelRewardInfo.config.LevelReward[i] == 1002)
						{
							for (int j = 0; j < levelRewardInfo.config.LevelRewardNums[i]; j++)
							{
								ItemConfig itemConfig =
									app.configData.itemConfig[levelRewardInfo.config.LevelReward[i]];
				
								for (int k = 0; k < itemConfig.Param.Count; k++)
								{
									BoxConfig boxConfig = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[itemConfig.Param[k]].FindAll(delegate (BoxConfig box)
									{
										return box.LevelRange.Count == 0 || (box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0);
									}));
						
									if (boxConfig.ItemId != 0)
									{
										RewardInfo rewardInfo = new RewardInfo();

										rewardInfo.ItemId = boxConfig.ItemId;
							
										rewardInfo.Count = boxConfig.ItemNum;

										rewardInfo.Level = boxConfig.Level;
					
										rewardInfo.Quality = boxConfig.Quality;
					
										list.Add(rewardInfo);
									}
						
								}
							}
						}
						else
						{
							RewardInfo rewardInfo = new RewardInfo();

							rewardInfo.ItemId = levelRewardInfo.config.LevelReward[i];

							rewardInfo.Count = levelRewardInfo.config.LevelRewardNums[i];

							list.Add(rewardInfo);
						}

						// This event is sent once for each free reward entry claimed, always with
						// the player's current level rather than the row's.
						string lvl = userLevel < 10 ? "0" + userLevel : userLevel.ToString();
						app.cpsSystem.EventRequest("71" + lvl, "1");
					}
				}

				if (levelRewardInfo.ID == userLevel)
				{
					break;
				}
			}

			// When nothing was claimable, no save is sent and no popup opens, although the button
			// is already hidden.
			if (list.Count > 0)
			{
				SaveLevelRewardCmd cmd = new SaveLevelRewardCmd(app);
		
				cmd.Send().Then(delegate(object v)
				{
					RewardData data = new RewardData();

					data.getType = rewardType;

					data.rewardList = list;

					stage.AddSystem(new RewardSystem(data));
				});
			}
		});
		
	}
	
	/// <summary>
	/// Returns true as soon as any row at or below the player's level has an unclaimed free reward;
	/// video flags are not checked.
	/// </summary>
	private bool CheckRewardState()
	{
		int count = app.appData.levelRewardData.list.Count;
				
		int userLevel = app.appData.userInfo.level;
				
		for (int i = 0; i < count; i++)
		{

			LevelRewardInfo rewardInfo =
				app.appData.levelRewardData.list[i];
					
			if (rewardInfo.ID <= userLevel && !rewardInfo.state)
			{
				return true;
			}
		}

		return false;
	}

	public override IPromise DoStart()
	{
		return base.DoStart();
	}

	public override IPromise DoStop()
	{
		// Drops the row-data subscription and destroys this row's GameObject.
		rewardData.unregist("state-change", OnUpdateUI);
		
		Destroy(gameObject);

		return base.DoStop();
	}
	
	private void onCloseClick()
	{
		stage.RemoveBean(system);
	}
	
}
