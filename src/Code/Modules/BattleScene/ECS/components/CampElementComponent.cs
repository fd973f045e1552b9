/// <summary>
/// 实体所属阵营
/// </summary>
public class CampElementComponent : IData, IComp
{
    public int Camp;
}
