/*
 * Turns joystick drags into player movement. Drag events place the knob and set a unit direction.
 * Each frame, frameUpdate writes that direction into the player's MoveComponent and switches
 * RoleStatusComponent.isMove on, while Stop switches it off when the drag ends, the hero is dead
 * or isCanUpdate is false. The first drag during guide step 1 closes that step and opens step 2.
 * The stage data must be a BattleData holding the player's components.
 */
using RSG;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 摇杆: 按住拖动时每帧让玩家的英雄朝拖动方向移动(转向交给 RoleRotateAction, 移动交给 RoleMoveAction), 松开停下;
/// isCanUpdate 为 false 时(引导第2步)摇杆不起作用。引导第1步(移动)在第一次拖动时完成并打开第2步
/// </summary>
public class JoystickMediator : BaseMediator, UpdateAble, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    //摇杆中心点(拖动时跟着手指, 最远到 radius)
    [SerializeField]
    private Transform handle;
    [SerializeField]
    private float radius = 100;

    public bool isCanUpdate = true;

    private BattleData battleData;
    private MoveComponent moveComponent;
    private RoleStatusComponent statusComponent;
    /// <summary>
    /// True from OnBeginDrag until OnEndDrag.
    /// </summary>
    private bool isDrag;
    //拖动方向(屏幕坐标, 已单位化)
    private Vector2 direction;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        moveComponent = battleData.playerInfo.GetComponent<MoveComponent>();
        statusComponent = battleData.playerInfo.GetComponent<RoleStatusComponent>();
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.updateSystem.regist(this);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.updateSystem.unregist(this);
        return base.DoStop();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
        SetDirection(eventData.position);
        if (app.appData.guideData.isInStep(1))
        {
            app.appData.guideData.closeIndex = 1;
            app.appData.guideData.guideIndex = 2;
            app.appData.guideData.commit();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDirection(eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        direction = Vector2.zero;
        handle.localPosition = Vector3.zero;
        Stop();
    }

    private void SetDirection(Vector2 position)
    {
        // Offset of the touch from the joystick's own position, clamped to radius. For example, a
        // touch 150 units to the right with radius 100 puts the knob at (100, 0) and sets the
        // direction to (1, 0).
        Vector2 offset = position - (Vector2)transform.position;
        if (offset.magnitude > radius)
        {
            offset = offset.normalized * radius;
        }
        handle.localPosition = offset;
        // A touch exactly at the center gives a zero direction, which frameUpdate treats as a
        // stop.
        direction = offset.normalized;
    }

    public void frameUpdate(float delta)
    {
        // Checked every frame, so the hero stops even in the middle of a drag once the joystick is
        // disabled or the hero dies.
        if (!isCanUpdate || !isDrag || direction == Vector2.zero || statusComponent.isDead)
        {
            Stop();
            return;
        }
        //屏幕上下对应场景的前后(z)
        moveComponent.rotateDirection = new Vector3(direction.x, 0, direction.y);
        // The commit fires only when isMove changes from 0 to 1, not on every dragging frame.
        if (statusComponent.isMove == 0)
        {
            //摇杆接管移动, 丢掉寻路路径
            moveComponent.path.ClearCorners();
            moveComponent.nextPathIndex = 0;
            statusComponent.isMove = 1;
            statusComponent.commit();
        }
    }

    private void Stop()
    {
        // Skips the commit when the hero is already stopped, so idle frames send nothing.
        if (statusComponent.isMove != 0)
        {
            statusComponent.isMove = 0;
            statusComponent.commit();
        }
    }

    public void secondUpdate()
    {
    }
}
