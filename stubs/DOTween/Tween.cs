// Stand-in for DOTween's Tween, TweenerCore and Sequence: a tween that the hidden runner advances on the game loop.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only FastBeyond360 exists here; DOTween's RotateMode also has Fast, WorldAxisAdd and
    /// LocalAxisAdd.
    /// </summary>
    public enum RotateMode
    {
        FastBeyond360
    }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal bool autoKill = true;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal TweenCallback onStepComplete;

        // Set by whoever makes the tween: read the start value, and set the value at a share (0 to 1) of the way.
        internal Action startup;
        internal Action<float> apply;

        private bool started;
        private float elapsed;
        private int completedLoops;

        internal void Advance(float deltaTime)
        {
            if (!started)
            {
                started = true;
                startup();
            }
            elapsed += deltaTime;
            while (elapsed >= duration)
            {
                elapsed = duration > 0f ? elapsed - duration : 0f;
                apply(1f);
                completedLoops++;
                DOTween.Fire(onStepComplete);
                if (loops >= 0 && completedLoops >= loops)
                {
                    isComplete = true;
                    isPlaying = false;
                    if (autoKill)
                    {
                        active = false;
                    }
                    return;
                }
                if (!active || !isPlaying || duration <= 0f)
                {
                    return;
                }
            }
            apply(elapsed / duration);
        }
    }

    public sealed class Sequence : Tween
    {
        internal Sequence()
        {
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tween where TPlugOptions : struct
    {
        internal TweenerCore()
        {
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Empty here; DOTween's FloatOptions carries a snapping flag.
    /// </summary>
    public struct FloatOptions
    {
    }

    public struct QuaternionOptions
    {
    }
}
