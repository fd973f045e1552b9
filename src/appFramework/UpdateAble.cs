/// <summary>
/// Callbacks for UpdateSystem: frameUpdate is called every frame with the delta, and secondUpdate
/// once per second of game time.
/// </summary>
public interface UpdateAble
{
    void frameUpdate(float delta);

    void secondUpdate();
}
