// Stand-in for DOTween's UI shortcuts (DOTweenModuleUI): Image.DOFade, RectTransform.DOAnchorPosX/Y
// and DOSizeDelta. Start values are read when the tween starts (after its delay).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        static Tweener Make(Object target, float duration, System.Func<Motion> setup)
        {
            var t = new Tweener();
            t.Init(target, duration, setup);
            return t;
        }

        /// <summary>Tweens the image colour's alpha.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            Make(target, duration, () => Motion.Line(target.color.a, endValue, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }));

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => Motion.Line(target.anchoredPosition.x, endValue, x =>
            {
                Vector2 p = target.anchoredPosition;
                p.x = snapping ? Mathf.Round(x) : x;
                target.anchoredPosition = p;
            }));

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => Motion.Line(target.anchoredPosition.y, endValue, y =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = snapping ? Mathf.Round(y) : y;
                target.anchoredPosition = p;
            }));

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => Motion.Line(target.sizeDelta, endValue, s =>
                target.sizeDelta = snapping ? new Vector2(Mathf.Round(s.x), Mathf.Round(s.y)) : (Vector2)s));
    }
}
