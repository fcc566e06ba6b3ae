// Stand-in for UnityEngine.UI.Extensions.VRInputModule (the UI Extensions' input module driven by a
// world-space cursor): it takes the cursor position and delivers pointer events to a UI object.
// Submit presses a Button; enter and exit only change the highlight, which is not drawn here.
namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : MonoBehaviour
    {
        /// <summary>Where the cursor is, in world space.</summary>
        public static Vector3 cursorPosition;

        public static void PointerSubmit(GameObject obj)
        {
            Button button = obj.GetComponent<Button>();
            if (button != null) button.Press();
        }

        public static void PointerEnter(GameObject obj) { }

        public static void PointerExit(GameObject obj) { }
    }
}
