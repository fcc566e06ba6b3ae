/*
 * Assigns a randomly chosen sprite to the renderer each time the object is enabled.
 */
using UnityEngine;

namespace Framework.Util
{
    public class RandomSpriteOnEnable : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer _renderer;
        [SerializeField] private Sprite[] _sprites;

        private void OnEnable()
        {
            if (_renderer != null)
            {
                // Integer Random.Range excludes its maximum, so the index stays within 0 to
                // Length-1.
                _renderer.sprite = _sprites[Random.Range(0, _sprites.Length)];
            }
        }
    }
}
