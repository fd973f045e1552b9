// (int)EquipType indexes DropEquipItemMediator.equips; SaleMedaitor keeps Helm..Jewelry as the range after Weapon.
public enum EquipType
{
    /// <summary>
    /// The values are explicit, so reordering the members cannot shift the indexes.
    /// </summary>
    Weapon = 0,
    Helm = 1,
    Clothes = 2,
    Shoes = 3,
    Jewelry = 4
}
