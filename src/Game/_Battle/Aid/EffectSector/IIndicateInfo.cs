/// <summary>
/// Something drawable; MoveComponent.ShowRange sends an array of these to listeners.
/// </summary>
public interface IIndicateInfo
{
    void Draw();
}
