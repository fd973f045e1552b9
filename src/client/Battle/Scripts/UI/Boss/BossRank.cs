/*
 * Shows the boss-battle leaderboard: one row per Names/Damages pair from the shared damage
 * statistics, plus the player's own rank and damage. The object is active only in Boss battles.
 * Listeners are registered in DoInit and removed in DoStop, and both handlers run once in DoStart
 * to fill the view.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class BossRank : BaseMediator
{
    [SerializeField]
    private List<Text> Names;
    [SerializeField]
    private List<Text> Damages;
    [SerializeField]
    private Text MyName;
    [SerializeField]
    private Text MyDamage;
    /// <summary>
    /// Highlight color for the player's own row in the list.
    /// </summary>
    private Color ColorMe = new Color(1f, 211f / 255, 118f / 255);
    private BattleData battleData;
    private DamageStatisticSelementComponent myDamageComponent;
    private DamageStatisticComponent damageStatisticComponent;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;

        // The object is deactivated outside boss battles, but the listeners below are still
        // registered.
        gameObject.SetActive(battleData.battleType == BattleType.Boss);

        myDamageComponent = battleData.playerInfo.GetComponent<DamageStatisticSelementComponent>();
        damageStatisticComponent = battleData.damageStatisticComponent;

        // Event names must match the emitting component's strings exactly.
        myDamageComponent.regist("boss-damage-chang", OnMyDamageChange);
        myDamageComponent.regist("rank-change", OnMyDamageChange);
        damageStatisticComponent.regist("rank-change", OnRankChange);

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        OnMyDamageChange(null);
        OnRankChange(null);

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        myDamageComponent.unregist("boss-damage-chang", OnMyDamageChange);
        myDamageComponent.unregist("rank-change", OnMyDamageChange);
        damageStatisticComponent.unregist("rank-change", OnRankChange);

        return base.DoStop();
    }

    void OnRankChange(object[] obj)
    {
        // Nothing is drawn until the statistics array exists.
        if (damageStatisticComponent.damageStatistic == null)
        {
            return;
        }

        var maxNameLength = 5;

        int damageStatisticLength = damageStatisticComponent.damageStatistic.Length;
        // Rows beyond the available entries are blanked, so the number of rows shown is the
        // smaller of the row count and the entry count.
        for (int i = 0; i < Names.Count; i++)
        {
            if (i < damageStatisticLength)
            {
                string nick = damageStatisticComponent.damageStatistic[i].nick;
                // Names longer than five characters are cut. Example: "Alexander" becomes "Alexa".
                nick = nick.Length > maxNameLength ? nick.Substring(0, maxNameLength) : nick;
                Names[i].text = string.Format("{0}. {1}", damageStatisticComponent.damageStatistic[i].Rank, nick);
                // The cast to int drops any fractional damage.
                Damages[i].text = ((int)damageStatisticComponent.damageStatistic[i].BossDamage).ToString();

                // Reference comparison: a row is highlighted only if its entry is the player's own
                // statistics component.
                Color color = damageStatisticComponent.damageStatistic[i] == myDamageComponent ? ColorMe : Color.white;

                Names[i].color = color;
                Damages[i].color = color;
            }
            else
            {
                Names[i].text = "";
                Damages[i].text = "";
            }
        }
    }

    void OnMyDamageChange(object[] obj)
    {
        MyName.text = string.Format("{0}. {1}", myDamageComponent.Rank, battleData.playerInfo.nick);
        MyDamage.text = ((int)myDamageComponent.BossDamage).ToString();
    }
}
