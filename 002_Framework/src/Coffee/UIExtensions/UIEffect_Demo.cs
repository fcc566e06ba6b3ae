/*
 * Demo controller driven from UI events: it turns on an optional RectMask2D at start, sets the
 * global time scale, fires Open, Close and Capture triggers on a given Animator, and switches this
 * object's Canvas between overlay and camera rendering. Open and Capture first call Capture on a
 * UIEffectCapturedImage found under the animator.
 */
using Framework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public class UIEffect_Demo : MonoBehaviour
    {
        [SerializeField] RectMask2D mask;

        void Start()
        {
            if (mask)
                mask.enabled = true;
        }

        public void SetTimeScale(float scale)
        {
            Time.timeScale = scale;
        }

        public void Open(Animator anim)
        {
            anim.GetComponentInChildren<UIEffectCapturedImage>().Capture();
            anim.gameObject.SetActive(true);
            anim.SetTrigger("Open");
        }

        public void Close(Animator anim)
        {
            anim.SetTrigger("Close");
        }

        public void Capture(Animator anim)
        {
            anim.GetComponentInChildren<UIEffectCapturedImage>().Capture();
            anim.SetTrigger("Capture");
        }

        public void SetCanvasOverlay(bool isOverlay)
        {
            GetComponent<Canvas>().renderMode = isOverlay ? RenderMode.ScreenSpaceOverlay : RenderMode.ScreenSpaceCamera;
        }
    }
}
