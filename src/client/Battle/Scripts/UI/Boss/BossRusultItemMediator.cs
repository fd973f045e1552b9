/*
 * Renders one row of the boss result list: rank and shortened name, damage, and the box and
 * fragment rewards for that rank. The rewards come from bossRankConfigs, keyed by the entry's
 * Rank. DoAction forwards a staggered flash to every TextExposureAction child registered in
 * DoInit. The player's own row gets a different background and text color.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossRusultItemMediator : BaseMediator, ExposureAction
{
    [SerializeField]
    private Image Bg;
    [SerializeField]
    private Text Name;
    [SerializeField]
    private Text Damage;
    [SerializeField]
    private TextExposureAction[] TextExposures;

    public Image box;
    public Text boxCount;

    public Image fragmentBg;
    public Image fragmentIcon;
    public Text fragmentCount;

    private BattleData battleData;
    private Color myColor = new Color(1f, 234f / 255, 58 / 255f);
    private Color otherColor = new Color(225f / 255, 225f / 255, 225f / 255);

    [SerializeField]
    private Sprite bgMe;
    [SerializeField]
    private Sprite bgOther;

    private DamageStatisticSelementComponent damageStatisticSelement;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;

        for (int i = 0; i < TextExposures.Length; i++)
        {
            system.AddMediator(TextExposures[i]);
        }

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    public void SetData(DamageStatisticSelementComponent damageStatisticSelement)
    {
        this.damageStatisticSelement = damageStatisticSelement;

        // Reference comparison against the player's own statistics component decides the
        // highlight.
        var isMine = damageStatisticSelement == battleData.playerInfo.GetComponent<DamageStatisticSelementComponent>();

        Bg.overrideSprite = isMine ? bgMe : bgOther;

        var maxNameLength = 5;
        // Same five-character cut as the live ranking. This row's format has no space after the
        // rank dot.
        var nick = damageStatisticSelement.nick.Length > maxNameLength ? damageStatisticSelement.nick.Substring(0, maxNameLength) : damageStatisticSelement.nick;

        Name.text = string.Format("{0}.{1}", damageStatisticSelement.Rank, nick);
        Name.color = isMine ? myColor : otherColor;

        Damage.text = ((int)damageStatisticSelement.BossDamage).ToString();
        Damage.color = isMine ? myColor : otherColor;

        int rank_index = damageStatisticSelement.Rank;
        // Rank is used directly as the key into bossRankConfigs. Rewards[0] and Nums[0] are the
        // box, and Rewards[1] and Nums[1] are the fragment.
        var rewards = app.configData.bossRankConfigs[rank_index].Rewards;
        var nums = app.configData.bossRankConfigs[rank_index].Nums;

        var temp = app.configData.itemConfig[rewards[0]];
        box.overrideSprite = app.assetSystem.LoadItemIconAsset(temp.Icon);
        boxCount.text = nums[0].ToString();
        boxCount.color = isMine ? myColor : otherColor;

        temp = app.configData.itemConfig[rewards[1]];
        // The fragment also gets a quality background; the box shows only its icon.
        fragmentBg.overrideSprite = app.assetSystem.LoadItemQualityBgAsset(temp.Quality);
        fragmentIcon.overrideSprite = app.assetSystem.LoadItemIconAsset(temp.Icon);
        fragmentCount.text = nums[1].ToString();
        fragmentCount.color = isMine ? myColor : otherColor;
    }



    public void DoAction(float delayTime)
    {
        for (int i = 0; i < TextExposures.Length; i++)
        {
            // Every text effect on the row gets the same delay, so the row flashes as one.
            TextExposures[i].DoAction(delayTime);
        }
    }
}
