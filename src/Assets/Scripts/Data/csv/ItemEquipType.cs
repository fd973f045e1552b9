/// <summary>
/// Aliases for EquipType values; Ring maps to EquipType.Jewelry, since EquipType has no Ring.
/// </summary>
public static class ItemEquipType
{
    public const EquipType Weapon = EquipType.Weapon;
    public const EquipType Ring = EquipType.Jewelry;
}
