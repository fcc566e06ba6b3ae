using UnityEngine;
using DG.Tweening;

public class EquipAndSell : MonoBehaviour
{
    public Transform Board;
    Tween _tween1,_tween2;
    public void ScaleBG()
    {
        if (_tween1 != null)
        {
            _tween1.Complete();
        }
        if (_tween2 != null)
        {
            _tween2.Complete();
        }
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 0f);
        _tween1 = transform.GetComponent<RectTransform>().DOSizeDelta(new Vector2(640f, 160f), 0.25f).SetEase(Ease.Linear);

        Board.transform.localScale = new Vector3(1f,0.01f,1);
        _tween2 = Board.transform.DOScale(1, 0.25f).SetEase(Ease.Linear);

    }
    public void ScaleSmall()
    {
        if (_tween1 != null)
        {
            _tween1.Complete();
        }
        if (_tween2 != null)
        {
            _tween2.Complete();
        }
        _tween1 = transform.GetComponent<RectTransform>().DOSizeDelta(new Vector2(640f, 0f), 0.25f).SetEase(Ease.Linear).OnComplete(()=>
        {
            Hide();
        });
        _tween2=Board.transform.DOScaleY(0, 0.25f).SetEase(Ease.Linear);

    }
    private void Hide()
    {
        gameObject.SetActive(false);
    }
    
}
