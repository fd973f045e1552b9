/*
 * Builds the level-up reward panel. DoInit adjusts the layout for banner and notch height, reports
 * event "7001", creates one item row per entry in levelRewardData.list, adds each row to this
 * system and binds it with setData in list order, then registers the close button and adds the
 * currency view. Closing reports "7002" and removes the owning system from the stage, and DoStop
 * destroys the panel object.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// describe: 冲级奖励
/// </summary>
public class LevelRewardMediator : BaseMediator
{
	[SerializeField]
	private RectTransform adapter;

	[SerializeField]
	private Button btnClose;          // 取消按钮

	[SerializeField]
	private GameObject preItem;	//预制item	

	[SerializeField] 
	private GameObject content;	//滑动内容view
	
	[SerializeField] 
	private GameObject scrollView;	//scroll

	[SerializeField]
	private CurrencyViewMediator currenctMediator;

	public override IPromise DoInit()
	{
		ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
		ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);

		// 打点
		app.cpsSystem.EventRequest("7001", "1");

		// 自动加载冲等级列表
		var count = app.appData.levelRewardData.list.Count;

		for (int i = 0; i < count; i++)
		{
			GameObject itemObj = Instantiate(preItem, content.transform);
			
			var itemMediator = itemObj.GetComponent<LevelRewardItemMediator>();

			system.AddMediator(itemMediator);
			
			// Rows are bound in list order, so the scroll content matches levelRewardData.list.
			itemMediator.setData(app.appData.levelRewardData.list[i]);
		}
		
		//添加关闭按钮监听事件
		app.touchSystem.Regist(btnClose, onCloseClick);

		system.AddMediator(currenctMediator);
		
		return base.DoInit();
	}

	public override IPromise DoStart()
	{
		return base.DoStart();
	}

	public override IPromise DoStop ()
	{
		Destroy(gameObject);

		return base.DoStop();
	}

	private void onCloseClick()
	{
		// 打点
		app.cpsSystem.EventRequest("7002", "1");

		stage.RemoveBean(system);
	}
	
}
