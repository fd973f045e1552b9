/*
 * Shows today's box exp as a slider from 0 to 100 percent and animates it on "change-box-exp".
 * ChangeBoxExp sets the target and starts expAction, which climbs one percent per frame from the
 * shown value and shows 0 once 100 is reached. After 0.5 s, expAction opens the box through
 * OpenBattleResultBoxCmd if exp has reached its max, and adds a RewardSystem for a non-null
 * reward.
 */
using System.Collections;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BattleResultBoxMediator : BaseMediator
{
	private BattleData battleData;

	private FightUIData fightUIData;

	[SerializeField]
	private Slider expSlider;

	[SerializeField]
	private Text textPercent;

	[SerializeField]
	private GameObject lightAnim;

	private int percent;

	private int endPercent;

	public override IPromise DoInit()
	{
		battleData = stageData as BattleData;
		fightUIData = systemData as FightUIData;
		expSlider.maxValue = 100f;
		percent = (int)((float)app.appData.battleResultBoxData.GetValue() / (float)app.appData.battleResultBoxData.GetMax() * 100f);
		expSlider.value = percent;
		textPercent.text = percent + "%";
		fightUIData.regist("change-box-exp", ChangeBoxExp);
		return base.DoInit();
	}

	public override IPromise DoStart()
	{
		return base.DoStart();
	}

	public override IPromise DoStop()
	{
		fightUIData.unregist("change-box-exp", ChangeBoxExp);
		return base.DoStop();
	}

	private void ChangeBoxExp(params object[] obj)
	{
		// Truncated percent of the max, capped at 100; for example, exp 37 of 100 gives 37, and
		// exp 130 gives 100.
		endPercent = (int)((float)app.appData.battleResultBoxData.GetValue() / (float)app.appData.battleResultBoxData.GetMax() * 100f);
		endPercent = Mathf.Min(endPercent, 100);
		StartCoroutine(expAction());
	}

	private IEnumerator expAction()
	{
		lightAnim.SetActive(true);
		expSlider.value = percent;
		textPercent.text = percent + "%";
		while (percent < endPercent)
		{
			percent++;
			expSlider.value = percent;
			textPercent.text = percent + "%";
			yield return null;
		}
		if (percent >= 100)
		{
			percent = 0;
			expSlider.value = percent;
			textPercent.text = percent + "%";
		}
		yield return new WaitForSeconds(0.5f);
		// Checks the stored exp, not the percent shown, so opening the box depends on the data
		// alone.
		if (app.appData.battleResultBoxData.GetValue() >= app.appData.battleResultBoxData.GetMax())
		{
			new OpenBattleResultBoxCmd(app).Send().Then(delegate(object v)
			{
				if (v != null)
				{
					stage.AddSystem(new RewardSystem((RewardData)v));
				}
			});
		}
	}
}
