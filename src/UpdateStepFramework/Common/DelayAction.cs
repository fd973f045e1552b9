/*
 * Counts the delay down by each frame's delta. At zero or below, it runs the handler once and
 * completes. A delay of 0 fires on the first frameUpdate, and SetDelay only resets the time.
 */
using System;
using UnityEngine;


public class DelayAction : BaseAction
{
    private float _countTime;

    private Action _handler;

    public DelayAction(float delayTime, Action handler)
    {
        isComplete = false;

        _countTime = delayTime;
        _handler = handler;
    }

    public override void frameUpdate(float delta)
    {
        _countTime -= delta;

        if (!isComplete && _countTime <= 0)
        {
            _handler?.Invoke();

            isComplete = true;
        }
    }

    public void SetDelay(float time)
    {
        _countTime = time;
    }
}
