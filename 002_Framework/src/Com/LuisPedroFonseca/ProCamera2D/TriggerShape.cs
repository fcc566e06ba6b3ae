/*
 * Two trigger shapes; CIRCLE is 0 and RECTANGLE is 1.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum TriggerShape { CIRCLE, RECTANGLE }

}
