/// <summary>
/// Boss 模式中一个角色对 Boss 造成的伤害与排名
/// </summary>
public class DamageStatisticSelementComponent : IData, IComp
{
    /// <summary>
    /// These strings are the event keys passed to changeProperty, so listeners should compare
    /// against the constants.
    /// </summary>
    public const string BOSS_DAMAGE_CHANGE = "boss-damage-chang";
    public const string RANK_CHANGE = "rank-change";

    public string nick;

    private float _bossDamage;
    public float BossDamage
    {
        get
        {
            return _bossDamage;
        }
        set
        {
            // The event fires only on a real change, so writing the same total again notifies no
            // one.
            if (_bossDamage != value)
            {
                _bossDamage = value;
                changeProperty(BOSS_DAMAGE_CHANGE);
            }
        }
    }

    private int _rank;
    public int Rank
    {
        get
        {
            return _rank;
        }
        set
        {
            // Rank works the same way: going from 3 to 3 raises nothing, while going from 3 to 2
            // raises RANK_CHANGE.
            if (_rank != value)
            {
                _rank = value;
                changeProperty(RANK_CHANGE);
            }
        }
    }
}
