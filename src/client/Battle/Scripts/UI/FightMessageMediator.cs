/*
 * Shows battle messages from the message component's queue in one text field. A message event
 * shows all queued texts joined and starts a looping two-second tween; after each loop the oldest
 * text is removed and the rest are shown again, and the tween pauses once the queue is empty. For
 * example, with A and B queued it shows "AB", then "B" two seconds later, then an empty text and
 * pauses.
 */
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class FightMessageMediator : BaseMediator
{
    public Image MessageBack;
    public Text Message;
    /// <summary>
    /// 战局数据数据
    /// </summary>
    private BattleData battleData;
    private Tween messageTween;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        battleData.messageComponent.regist("show-message", ShowMessage);
        InitMessageTween();
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        battleData.messageComponent.unregist("show-message", ShowMessage);
        // The tween is built with auto-kill off and endless loops, so it has to be killed here by
        // hand.
        messageTween.Kill();
        return base.DoStop();
    }

    private void ShowMessage(object[] obj)
    {
        SetShowText();
        messageTween.Play();
    }

    private void SetShowText()
    {
        Message.text = string.Join("", battleData.messageComponent.showText);
    }

    private void InitMessageTween()
    {
        // Guards against building a second tween, since only one may drive the queue.
        if (messageTween != null)
        {
            return;
        }
        float timeCount = 0f;
        float holdTime = 2f;
        // The tweened value only keeps time; the work is done in the step callback every two
        // seconds.
        messageTween = DOTween.To(() => timeCount, (a) => timeCount = a, 1, holdTime)
            .OnStepComplete(() =>
        {
            if (battleData.messageComponent.showText.Count > 0)
            {
                battleData.messageComponent.showText.RemoveAt(0);
            }
            ShowMessage(null);
            if (battleData.messageComponent.showText.Count <= 0)
            {
                messageTween.Pause();
            }
        }).SetLoops(-1).SetAutoKill(false);
    }
}
