/*
 * Spins an entity's model around one axis for the action's duration. The constructor turns off the
 * MoveComponent's direction changes. Each execute adds speed times deltaTime to the chosen
 * component of HeroModelComponent.quaternion, stored as euler values. Complete or Interrupt zeroes
 * the rotation and turns direction changes back on.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
///英雄旋转，指定种类旋转action
/// </summary>
public class HeroModelRotationAction : InterruptDurationUpdateAction
{
    BattleEntity target;
    HeroModelComponent heroModelComponent;
    MoveComponent moveComponent;
    float speed;
    ModolRotaType modolRotaType;

    public HeroModelRotationAction(BattleEntity entity, float speed, ModolRotaType modolRotaType = ModolRotaType.y)
    {
        target = entity;
        this.speed = speed;
        this.modolRotaType = modolRotaType;
        heroModelComponent = target.GetComponent<HeroModelComponent>();
        moveComponent = target.GetComponent<MoveComponent>();
        moveComponent.IsChangeDirection = false;
    }

    public override void execute()
    {
        Vector3 quaternion = heroModelComponent.quaternion;
        quaternion = addAngle(quaternion);
        heroModelComponent.quaternion = quaternion;
        heroModelComponent.commit();
    }
    protected override void complete()
    {
        resetHero();
    }
    public override void Interrupt()
    {
        base.Interrupt();
        resetHero();
    }
    private void resetHero()
    {
        heroModelComponent.quaternion = Vector3.zero;
        moveComponent.IsChangeDirection = true;
        heroModelComponent.commit();
    }
    private Vector3 addAngle(Vector3 eulerAngles)
    {
        // Only one axis changes per call; e.g. speed 360 with deltaTime 0.02 adds 7.2 to that
        // component. Any value other than x, y or z leaves the angles unchanged.
        switch (modolRotaType)
        {
            case ModolRotaType.x:
                eulerAngles.x += speed * Time.deltaTime;
                break;
            case ModolRotaType.y:
                eulerAngles.y += speed * Time.deltaTime;
                break;
            case ModolRotaType.z:
                eulerAngles.z += speed * Time.deltaTime;
                break;
        }

        return eulerAngles;
    }
}
