/*
 * Each frame, moves this object to the mouse position scaled by xSens and ySens, publishes it to
 * VRInputModule, and forwards trigger enter, trigger exit and left-click as pointer events for the
 * collider last entered.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/VR Cursor")]
    public class VRCursor : MonoBehaviour
    {
        public float xSens;
        public float ySens;

        private Collider currentCollider;

        // Update is called once per frame
        void Update()
        {
            var newpos = transform.position;
            newpos.x = Input.mousePosition.x * xSens;
            // The y value is scaled and then lowered by one, so mouse y 200 with ySens 0.01 gives
            // 1.
            newpos.y = Input.mousePosition.y * ySens - 1;
            newpos.z = transform.position.z;
            transform.position = newpos;

            VRInputModule.cursorPosition = transform.position;

            if (Input.GetMouseButtonDown(0) && currentCollider)
            {
                VRInputModule.PointerSubmit(currentCollider.gameObject);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            VRInputModule.PointerEnter(other.gameObject);
            currentCollider = other;
        }

        void OnTriggerExit(Collider other)
        {
            VRInputModule.PointerExit(other.gameObject);
            currentCollider = null;
        }



    }
}
