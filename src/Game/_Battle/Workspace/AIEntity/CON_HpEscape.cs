/// <summary>
/// 血量比例低于逃跑血线(AIConfig.EscapeHp, 0~1)
/// </summary>
public class CON_HpEscape : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData data = wData.As<AIEntityWorkingData>();
        float hp = data.player.GetComponent<CurrentAttributeComponent>().hp;
        float maxHp = data.player.GetComponent<AttributeComponent>().maxHpValue;
        // The comparison is strict: with maxHp 1000 and EscapeHp 0.3, escape starts below 300, and
        // exactly 300 does not trigger it.
        return hp < maxHp * data.player.aIConfig.EscapeHp;
    }
}
