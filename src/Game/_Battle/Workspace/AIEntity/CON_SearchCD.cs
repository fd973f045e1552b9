/// <summary>
/// True when the search cooldown has reached zero or below.
/// </summary>
public class CON_SearchCD : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        return wData.As<AIEntityWorkingData>().SearchCd <= 0;
    }
}
