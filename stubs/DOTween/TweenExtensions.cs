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

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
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
        // Fast turns each axis the short way to the end angles; FastBeyond360 turns through the whole difference (3 turns and more).
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenerCore<Quaternion, Vector3, QuaternionOptions> tween = new TweenerCore<Quaternion, Vector3, QuaternionOptions>();
            Vector3 start = Vector3.zero;
            Vector3 change = Vector3.zero;
            tween.duration = duration;
            tween.startup = () =>
            {
                start = target.eulerAngles;
                change = new Vector3(endValue.x - start.x, endValue.y - start.y, endValue.z - start.z);
                if (mode == RotateMode.Fast)
                {
                    change = new Vector3(ShortAngle(change.x), ShortAngle(change.y), ShortAngle(change.z));
                }
            };
            tween.apply = share =>
            {
                target.eulerAngles = share >= 1f
                    ? endValue
                    : new Vector3(start.x + change.x * share, start.y + change.y * share, start.z + change.z * share);
            };
            DOTweenComponent.Add(tween);
            return tween;
        }

        private static float ShortAngle(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
            {
                angle -= 360f;
            }
            else if (angle < -180f)
            {
                angle += 360f;
            }
            return angle;
        }
    }
}
