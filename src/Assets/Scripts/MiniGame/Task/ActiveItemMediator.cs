/*
 * Shows one activity reward box bound to a TaskInfo. SetTaskInfo stores the task and its position,
 * subscribes OnStatChange to state and progress changes and draws once. OnStatChange picks one of
 * three looks: an opened box, a ready box that glows and shakes, or an idle box. A click claims
 * through GetTaskRewardCmd only when the task allows a normal reward, then opens a RewardSystem
 * with the result.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class ActiveItemMediator : BaseMediator
{
    public Button Btn;
    public Image Box;
    public Text Pro;
    public Image Circle;
    public GameObject Finished;
    public Animation Effect;
    public Animation Shake;
    private AnimationState shakeState;
    TaskInfo _taskInfo;
    int _index;
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(Btn,OnClick);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    /// <summary>
    /// SetTaskInfo must have run before this, since it unsubscribes from _taskInfo.
    /// </summary>
    public override IPromise DoStop()
    {
        _taskInfo.unregist(TaskInfo.STATE_CHANGE,OnStatChange);
        _taskInfo.unregist(TaskInfo.PROGRESS_CHANGE,OnStatChange);
        return base.DoStop();
    }

    private void OnClick()
    {
        if (_taskInfo.CanNormalReward())
        {
            new GetTaskRewardCmd(app)
                .Send(_taskInfo.Id)
                .Then((reward)=>
                {
                    stage.AddSystem(new RewardSystem(reward as RewardData));
                });
        }
    }

    /// <summary>
    /// Pro shows the first condition's target value, not the current progress. _index 0 uses the
    /// bx1 sprites and 1 or more uses bx2; the "g" variants mark a fully rewarded box. The shake
    /// state is fetched again on every call.
    /// </summary>
    void OnStatChange(params object[] obj)
    {
        shakeState = Shake["shake"];

        Pro.text = _taskInfo.config.ConditionValues[0].ToString();
        if (_taskInfo.IsAllRewarded()==1)
        {
            Box.sprite = app.assetSystem.LoadTaskSpriteAsset(_index>=1?"bx2g":"bx1g");
            Circle.sprite = app.assetSystem.LoadTaskSpriteAsset("Dengjixuanfuditu");
            Finished.gameObject.SetActive(true);
            Effect.gameObject.SetActive(false);
            // Rewind and sample before disabling so the box rests in its first pose.
            shakeState.time = 0;
            Shake.Sample();
            shakeState.enabled = false;
        }
        else
        {
            Finished.gameObject.SetActive(false);
            Box.sprite = app.assetSystem.LoadTaskSpriteAsset(_index>=1?"bx2":"bx1");
            if (_taskInfo.isComplete()==1)
            {
                Effect.gameObject.SetActive(true);
                Effect.Play();
                shakeState.enabled = true;
                Circle.sprite = app.assetSystem.LoadTaskSpriteAsset("Dengjixuanfuditu");
            }
            else
            {
                Circle.sprite = app.assetSystem.LoadTaskSpriteAsset("Dengjixuanfuditu2");
                Effect.gameObject.SetActive(false);
                shakeState.time = 0;
                Shake.Sample();
                shakeState.enabled = false;
            }
        }
    }

    public void SetTaskInfo(TaskInfo task,int index)
    {
        _taskInfo = task;
        _index = index;

        _taskInfo.regist(TaskInfo.STATE_CHANGE,OnStatChange);
        _taskInfo.regist(TaskInfo.PROGRESS_CHANGE,OnStatChange);
        OnStatChange(null);
    }
}
