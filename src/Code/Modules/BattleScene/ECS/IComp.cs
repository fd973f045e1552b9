/// <summary>
/// Marker interface with no members. Battle components implement it alongside IData.
/// </summary>
public interface IComp
{
}
