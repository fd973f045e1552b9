public class WeapinSkinSystemData : IData
{
    public WeaponType defaultWeaponType;
    public WeaponSkinInfo defaultSkin;
}
