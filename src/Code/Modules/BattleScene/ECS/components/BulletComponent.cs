/*
 * Tracks live bullets and tells the view when one is added or removed. Each frame it updates every
 * bullet that is still registered.
 */
using System.Collections.Generic;

/// <summary>
/// 场上的子弹: 增删时通知表现层, 每帧驱动子弹的移动action与buff
/// </summary>
public class BulletComponent : IData, IComp, UpdateAble
{
    public const string ADD_BULLET = "add-bullet";
    public const string REMOVE_BULLET = "remove-bullet";

    public List<BulletEntity> bullets = new List<BulletEntity>();

    /// <summary>
    /// Bullets are not checked for duplicates, so each call raises ADD_BULLET.
    /// </summary>
    public void addBullet(BulletEntity bullet)
    {
        bullets.Add(bullet);
        changeProperty(ADD_BULLET, bullet);
    }

    public void removeBullet(BulletEntity bullet)
    {
        // REMOVE_BULLET fires only if the bullet was registered.
        if (bullets.Remove(bullet))
        {
            changeProperty(REMOVE_BULLET, bullet);
        }
    }

    public void frameUpdate(float delta)
    {
        //子弹在更新中可能消失, 遍历副本
        BulletEntity[] list = bullets.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            // A bullet removed by an earlier bullet's update this frame is not updated.
            if (bullets.Contains(list[i]))
            {
                list[i].frameUpdate(delta);
            }
        }
    }

    public void secondUpdate()
    {
    }
}
