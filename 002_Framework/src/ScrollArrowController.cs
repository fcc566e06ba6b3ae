/*
 * Steps a horizontal ScrollRect one child-width at a time when the arrow buttons are pressed, and
 * grays the arrow at whichever edge has been reached. Each click first reads the current scroll
 * position back into count with SetCount, then tweens the Size property; its setter writes
 * count/max back to the scroll position on every tween frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScrollArrowController : MonoBehaviour {
    [SerializeField] private float count;
    public Image _arrowBack, _arrowNext;

    public Material _gray;
    public ScrollRect scroll;
    public Transform Content;

    Tween _tween;
    private float targetPage;
    private float max;

    void Awake()
    {
        // max is read only once here, so children added or removed later do not change the page
        // math.
        max = Content.childCount;
    }

    public float Size
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
            scroll.horizontalNormalizedPosition = count / max;
        }
    }

    public void OnclickRightArrow()
    {
        // Re-syncing from the scroll position makes a manual drag count, so the step starts from
        // where the user left the view.
        SetCount();
        if(count < max)
        {
            targetPage = count + 1;

            // Completing the running tween snaps it to its end first, so rapid clicks step from a
            // settled position.
            if (_tween != null)
                _tween.Complete();
            _tween = DOTween.To(() => Size, x => Size = x, targetPage, 0.1f)
                .SetEase(Ease.InQuad);
        }
    }
    public void OnclickLeftArrow()
    {
        SetCount();
        if (count > 0)
        {
            targetPage = count - 1;

            if (_tween != null)
                _tween.Complete();
            _tween = DOTween.To(() => Size, x => Size = x, targetPage, 0.1f)
                .SetEase(Ease.InQuad);
        }
    }
    public void SetCount()
    {
        // count is not rounded: with 4 children and the scroll at 0.6, count is 2.4, so a right
        // click tweens to 3.4 (position 0.85).
        count = scroll.horizontalNormalizedPosition * max;

        if(count >= max)
        {
            // A null material makes the Image use its default look; the gray one marks the arrow
            // that cannot move further.
            _arrowBack.material = null;
            _arrowNext.material = _gray;
        }
        else if (count <= 0)
        {
            _arrowBack.material = _gray;
            _arrowNext.material = null;
        }
        else
        {
            _arrowBack.material = null;
            _arrowNext.material = null;
        }
    }
}
