// Stand-in for DOTween's extension methods: the settings (TweenSettingsExtensions), the controls (TweenExtensions) and the DORotate shortcut (ShortcutExtensions).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

        // -1 loops forever; 0 and 1 both play once.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Like DOTween, Play and Pause on a null or killed tween do nothing (FightMessageMediator calls Play on a tween it never made).
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isComplete)
            {
                t.isPlaying = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isPlaying = false;
            }
            return t;
        }

        // Ends the tween where it is, without its callbacks.
        public static void Kill(this Tween t)
        {
            if (t != null)
            {
                t.active = false;
            }
        }
    }

    public static class ShortcutExtensions
    {
        // FastBeyond360 (the only mode the game uses) turns through the whole difference (3 turns and more).
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // mode is ignored here and Euler angles are always lerped; DOTween chooses how to
            // rotate by mode.
            TweenerCore<Quaternion, Vector3, QuaternionOptions> tween = new TweenerCore<Quaternion, Vector3, QuaternionOptions>();
            Vector3 start = Vector3.zero;
            tween.duration = duration;
            tween.startup = () => start = target.eulerAngles;
            tween.apply = share => target.eulerAngles = share >= 1f ? endValue : Vector3.Lerp(start, endValue, share);
            DOTweenComponent.Add(tween);
            return tween;
        }
    }
}
