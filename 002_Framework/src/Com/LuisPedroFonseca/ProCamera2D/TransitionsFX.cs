/*
 * Enums for transition axis, starting side and the six shader styles.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum TransitionFXDirection { Horizontal, Vertical }

    public enum TransitionFXSide { Left, Right, Up, Down }

    public enum TransitionsFXShaders { Fade, Circle, Shutters, Wipe, Blinds, Texture }
}
