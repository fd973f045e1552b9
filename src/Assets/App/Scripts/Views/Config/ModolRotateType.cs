// BulletItemMediator turns the bullet to its move direction when ModolRotateType == 0.
public enum ModolRotateType
{
    Direction = 0
}
