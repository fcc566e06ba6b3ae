namespace EpPathFinding.cs
{
    /// <summary>
    /// Diagonal movement rule
    /// </summary>
    public enum DiagonalMovement
    {
        /// <summary>
        /// Allow diagonal movement always.
        /// </summary>
        Always,
        /// <summary>
        /// Always disallowed.
        /// </summary>
        Never,
        /// <summary>
        /// Allow only when at most one obstacle is present in the two neighboring cells.
        /// </summary>
        IfAtLeastOneWalkable,
        /// <summary>
        /// Allow only when no obstacle are present in the two neigboring cells
        /// </summary>
        OnlyWhenNoObstacles
    }
}
