/// <summary>
/// Plain record without the Serializable attribute: an Id and a float SpawnTime.
/// </summary>
public class PropSpawnConfig
{
    public int Id;

    public float SpawnTime;

}
