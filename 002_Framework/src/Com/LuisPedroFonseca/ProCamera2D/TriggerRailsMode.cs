/*
 * Two-value switch, with Disable as 0 and Enable as 1.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum TriggerRailsMode { Disable, Enable }

}
