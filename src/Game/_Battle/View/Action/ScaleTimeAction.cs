/*
 * Slows the global Time.timeScale during the first half of totalTime and speeds it back up during
 * the second half, restoring 1 on completion.
 */
using UnityEngine;

public class ScaleTimeAction : DurationUpdateAction
{
    private float time;
    private float timeScale = 1.0f;
    private float totalTime = 2.0f;
    private float minScale = 0.5f;
    private float speed = 1f;

    public ScaleTimeAction(float totalTime, float minScale) {
        duration = totalTime;
        this.totalTime = totalTime;
        this.minScale = minScale;
        // speed is set so the drop over half the time equals 1 minus minScale. With totalTime 2
        // and minScale 0.5, speed is 0.5 per second, reaching 0.5 after 1 second.
        speed = (1.0f - minScale) * 2 / totalTime;
    }

    public override void frameUpdate(float delta)
    {
        time += delta;
        if (time < totalTime / 2)
        {
            Time.timeScale -= delta * speed;
            // The scale stays between 0.2 and 1 in both halves.
            Time.timeScale = Mathf.Max(Time.timeScale, 0.2f);
        }else
        {
            Time.timeScale += delta * speed;
            Time.timeScale = Mathf.Min(Time.timeScale, 1f);
        }
        base.frameUpdate(delta);
    }

    protected override void complete()
    {
        Time.timeScale = 1.0f;
    }
}
