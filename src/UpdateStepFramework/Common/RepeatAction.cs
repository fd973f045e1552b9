/*
 * Fires a Promise on a fixed interval. Each time the accumulated time reaches _interval, the time
 * resets to zero, the remaining count is reported as progress, and the count drops by one. For
 * example, repeat 3 reports 3, 2 and 1, then resolves and completes. A repeat of 0 or less reports
 * progress forever.
 */
using RSG;
using UnityEngine;


public class RepeatAction : BaseAction
{
    private long _repeat;

    private long _interval;

    private float _countTime;

    private Promise _handler;

    public RepeatAction(long repeat, long interval, Promise handler)
    {
        isComplete = false;

        _repeat = repeat;
        _interval = interval;
        _handler = handler;
    }

    public override void frameUpdate(float delta)
    {
        _countTime += delta;

        if (_countTime >= _interval)
        {
            _countTime = 0;

            if (_repeat > 0)
            {
                _handler?.ReportProgress(_repeat);

                _repeat--;
                if (_repeat == 0)
                {
                    _handler?.Resolve();

                    isComplete = true;
                }
            }
            else
            {
                _handler.ReportProgress(_repeat);
            }
        }
    }
}
