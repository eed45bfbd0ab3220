// Stand-in for DOTween's shortcut extensions (DG.Tweening: ShortcutExtensions and the UI and
// Sprite modules): the DO... calls the scripts make on components, each starting a tween on one
// value of its target.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) => a + (b - a) * t;
        static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t));

        static Tweener To(Object target, System.Func<float> getter, System.Action<float> setter, float endValue, float duration) =>
            new ValueTweener<float>(target, getter, setter, endValue, duration, Lerp);

        static Color WithAlpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            To(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            To(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            To(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration);

        public static Tweener DOFade(this TMP_Text target, float endValue, float duration) =>
            To(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            To(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            new ValueTweener<Vector2>(target, () => target.anchoredPosition, p => target.anchoredPosition = p, endValue, duration, Lerp);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            To(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            To(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);

        /// <summary>Shakes the position and ends where it started; vibrato and randomness are not modelled.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut) =>
            new ShakeTweener(target, duration, strength, snapping, fadeOut);

        /// <summary>Kills the tweens on this component where they are (the scripts never ask them completed).</summary>
        public static int DOKill(this Component target, bool complete = false) => Tween.KillOn(target);
    }
}
