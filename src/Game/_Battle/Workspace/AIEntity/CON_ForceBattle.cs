/// <summary>
/// 剩余敌人不多于必战人数时一直战斗
/// </summary>
public class CON_ForceBattle : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData data = wData.As<AIEntityWorkingData>();
        // True when the remaining enemies are at most MustFightCount; for example, MustFightCount
        // 3 with 3 enemies left forces fighting.
        return data.player.aIConfig.MustFightCount >= data.battleData.mapInfo.enemyCount;
    }
}
