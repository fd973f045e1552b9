/// <summary>
/// 自己已死亡
/// </summary>
public class CON_Death : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        // Death is read from CurrentAttributeComponent.IsDead, not from
        // RoleStatusComponent.isDead.
        return wData.As<AIEntityWorkingData>().player.GetComponent<CurrentAttributeComponent>().IsDead;
    }
}
