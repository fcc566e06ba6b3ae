/*
 * Animates a 640-wide panel open and closed. ScaleBG grows its height from 0 to 160 while the
 * board's Y scale goes from 0.01 to 1, all over 0.25 s. ScaleSmall shrinks both back and then
 * deactivates the object.
 */
using UnityEngine;
using DG.Tweening;

public class EquipAndSell : MonoBehaviour
{
    public Transform Board;
    Tween _tweenSize,_tweenBoard;
    public void ScaleBG()
    {
        // Completing a running tween jumps it to its end state and fires its pending callbacks, so
        // the old and new animations never drive the same values at once.
        if (_tweenSize != null)
        {
            _tweenSize.Complete();
        }
        if (_tweenBoard != null)
        {
            _tweenBoard.Complete();
        }
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 0f);
        _tweenSize = transform.GetComponent<RectTransform>().DOSizeDelta(new Vector2(640f, 160f), 0.25f).SetEase(Ease.Linear);

        Board.transform.localScale = new Vector3(1f,0.01f,1);
        _tweenBoard = Board.transform.DOScale(1, 0.25f).SetEase(Ease.Linear);

    }
    public void ScaleSmall()
    {
        if (_tweenSize != null)
        {
            _tweenSize.Complete();
        }
        if (_tweenBoard != null)
        {
            _tweenBoard.Complete();
        }
        _tweenSize = transform.GetComponent<RectTransform>().DOSizeDelta(new Vector2(640f, 0f), 0.25f).SetEase(Ease.Linear).OnComplete(()=>
        {
            Hide();
        });
        _tweenBoard=Board.transform.DOScaleY(0, 0.25f).SetEase(Ease.Linear);

    }
    private void Hide()
    {
        gameObject.SetActive(false);
    }
    
}
