/*
 * Forwards EasyTouch simple taps on this object to its Snowman hit handler, subscribing only while
 * enabled so a disabled object gets no taps.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
public class TapBigSnowman : MonoBehaviour {

    private void OnEnable() {
        EasyTouch.On_SimpleTap += On_SimpleTap;
    }
    private void OnDisable() {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
    }

    private void On_SimpleTap(Gesture gesture) {
        if (gesture.pickedObject == gameObject) {
            GetComponent<Snowman>().get_hit();
        }
    }
}
