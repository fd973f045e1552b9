/// <summary>
/// Data shared between the skin panel and its cards: the role's weapon type and the default-skin
/// entry built for that type.
/// </summary>
public class WeaponSkinSystemData : IData
{
    public WeaponType defaultWeaponType;
    public WeaponSkinInfo defaultSkin;
}
