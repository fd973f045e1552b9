using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ticks the registered UpdateAbles: frameUpdate every frame, secondUpdate once per second of game time.
/// localTime is the clock in milliseconds since 1970: the wall clock when the app started, moved on by the game's frames.
/// </summary>
public class UpdateSystem
{
    private readonly List<UpdateAble> updateAbles = new List<UpdateAble>();

    private readonly long startTime;

    private double passedTime;

    private float secondTime;

    public UpdateSystem()
    {
        startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
    }

    public long localTime
    {
        get { return startTime + (long)(passedTime * 1000); }
    }

    public void regist(UpdateAble updateAble)
    {
        if (!updateAbles.Contains(updateAble))
        {
            updateAbles.Add(updateAble);
        }
    }

    public void unregist(UpdateAble updateAble)
    {
        updateAbles.Remove(updateAble);
    }

    // Called by the app every frame. Works on a copy of the list, so an UpdateAble may regist or unregist
    // (itself or others) while it is ticked; one unregistered meanwhile is not ticked any more.
    public void Update()
    {
        float delta = Time.deltaTime;
        passedTime += Time.unscaledDeltaTime;

        foreach (UpdateAble updateAble in updateAbles.ToArray())
        {
            if (updateAbles.Contains(updateAble))
            {
                updateAble.frameUpdate(delta);
            }
        }

        secondTime += delta;
        while (secondTime >= 1f)
        {
            secondTime -= 1f;
            foreach (UpdateAble updateAble in updateAbles.ToArray())
            {
                if (updateAbles.Contains(updateAble))
                {
                    updateAble.secondUpdate();
                }
            }
        }
    }
}
