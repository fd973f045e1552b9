// Stand-in for DOTween's DOTween class and its hidden "[DOTween]" object, which advances the live tweens every frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            TweenerCore<float, float, FloatOptions> tween = new TweenerCore<float, float, FloatOptions>();
            float startValue = 0f;
            tween.duration = duration;
            tween.startup = () => startValue = getter();
            tween.apply = share => setter(share >= 1f ? endValue : startValue + (endValue - startValue) * share);
            DOTweenComponent.Add(tween);
            return tween;
        }

        // An error inside a tween callback is written to the log and the tween goes on, as DOTween does.
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception ex)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback: " + ex);
            }
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;

        private readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                GameObject runner = new GameObject("[DOTween]");
                instance = runner.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(runner);
            }
            instance.tweens.Add(tween);
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active || !tween.isPlaying)
                {
                    continue;
                }
                try
                {
                    tween.Advance(deltaTime);
                }
                catch (Exception ex)
                {
                    // DOTween's safe mode: a tween whose target is gone is killed, not left to throw every frame.
                    Debug.LogWarning("DOTween: a tween target failed, the tween is killed: " + ex.Message);
                    tween.active = false;
                }
            }
            tweens.RemoveAll(tween => !tween.active);
        }
    }
}
