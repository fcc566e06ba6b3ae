// Stand-in for the EasyTouch input plugin (HedgehogTeam.EasyTouch: EasyTouch, Gesture) and the
// EasyTouch Controls joystick type (ETCJoystick). There is no touch screen here: the host raises a
// tap at a world point with EasyTouch.Tap; the picked object is the one whose 2D collider lies
// under that point (nearest the camera first), as the plugin picks through the 2D physics.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        /// <summary>The object under the touch, or null when the tap hit no collider.</summary>
        public GameObject pickedObject;
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void SimpleTapHandler(Gesture gesture);

        public static event SimpleTapHandler On_SimpleTap;

        /// <summary>The host's tap at a world point: every On_SimpleTap subscriber gets the gesture.</summary>
        public static void Tap(Vector2 worldPoint)
        {
            var gesture = new Gesture { pickedObject = Physics2D.OverlapPoint(worldPoint)?.gameObject };
            On_SimpleTap?.Invoke(gesture);
        }
    }
}

/// <summary>The on-screen joystick of EasyTouch Controls; the game only passes it around.</summary>
public class ETCJoystick : MonoBehaviour { }
