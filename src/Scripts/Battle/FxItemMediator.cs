/*
 * Base for pooled effects. SetDurationTime starts a countdown that Update runs each frame. When
 * the countdown ends, the instance goes back to FxPool under the name given to Play, after which
 * the virtual Clear resets it. Init instead hides the object 0.5 s later, a call that DoStop
 * cancels.
 */
using RSG;
using UnityEngine;

/// <summary> 任意特效的挂载类 </summary> 
public class FxItemMediator : BaseMediator {

    protected float timer;				// 持续时间
    private float durationTime;         // 持续计时
    private string fx;
    public override IPromise DoInit()
    {
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        CancelInvoke();
        return base.DoStop();
    }

    public void Init() {
        Invoke("hide", 0.5f);
    }

    private void hide() {
        this.gameObject.SetActive(false);
    }

    public void Play(string name)
    {
        this.fx = name;
    }

    public void SetDurationTime(float time)
    {
        // A zero time is logged and leaves durationTime at 0, so Update never counts down and
        // never releases the effect.
        if (time == 0f) {
            AppLog.LogError(fx + "时间设置错误");
        }
        durationTime = time;
        timer = time;
    }

    void Update()
    {
        if (durationTime > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0) {
                durationTime = 0;
                FxPool.Release(fx, this);
                Clear();
            }
        }
    }

    protected virtual void Clear() {
        durationTime = 0;
    }
}
