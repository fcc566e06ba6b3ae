namespace EpPathFinding.cs
{
    /// <summary>
    /// Iteration method used while finding path.
    /// </summary>
    public enum IterationType
    {
        /// <summary>
        /// Iterate using loop.
        /// </summary>
        LOOP,
        /// <summary>
        /// Iterate using recursion.
        /// </summary>
        RECURSIVE
    }
}
