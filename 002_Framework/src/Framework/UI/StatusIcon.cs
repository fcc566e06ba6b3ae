/*
 * Drives a status icon from three Images found in Awake: a frame on this object, a duration fill
 * on child 0 and the sprite on child 1; write-only setters then update them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Framework.UI
{
    public class StatusIcon : MonoBehaviour
    {
        private Image _frameImage;
        private Image _image;
        private Image _durationImage;
        
        private void Awake()
        {
            Transform t = transform;
            _frameImage = GetComponent<Image>();
            _durationImage = t.GetChild(0).GetComponent<Image>();
            _image = t.GetChild(1).GetComponent<Image>();
        }
        
        public Sprite StatusSprite
        {
            set {
                this._image.sprite = value;
            }
        }

        public float DurationPercentage
        {
            set
            {
                // fillAmount runs from 0 to 1, so pass a fraction, for example 0.25 for a quarter
                // remaining, not 25.
                this._durationImage.fillAmount = value;
            }
        }

        public bool Active
        {
            set
            {
                var active = value;
                _image.enabled = active;
                _durationImage.enabled = active;
                _frameImage.enabled = active;
            }
        }
    }
}
