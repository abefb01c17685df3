// Stand-in for the DOTween plug-in: DOFillAmount tweens an Image's fill over simulated time, then OnComplete runs.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween { }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            var t = new Tweener();
            float from = target.fillAmount, start = Time.time;
            Player.AddUpdater(() =>
            {
                if (target == null) return false;
                // The fill moves linearly here, while DOTween's default ease is OutQuad; a zero or
                // negative duration jumps straight to endValue.
                float k = duration <= 0 ? 1f : Mathf.Clamp01((Time.time - start) / duration);
                target.fillAmount = Mathf.Lerp(from, endValue, k);
                if (k < 1f) return true;
                t.onComplete?.Invoke();
                return false;
            });
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
