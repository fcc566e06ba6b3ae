/*
 * Enums for the movement plane, update timing, followed axes, auto-scale rounding and easing
 * curve.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum MovementAxis { XY, XZ, YZ }

    public enum UpdateType { LateUpdate, FixedUpdate, ManualUpdate }

    public enum FollowMode { BothAxis, HorizontalAxis, VerticalAxis }

    public enum AutoScaleMode { None, Floor, Ceil, Round }

    public enum EaseType { EaseInOut, EaseOut, EaseIn, Linear }
}
