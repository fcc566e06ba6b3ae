namespace EpPathFinding.cs
{
    /// <summary>
    /// Treatment when the end node is unwalkable.
    /// </summary>
    public enum EndNodeUnWalkableTreatment
    {
        /// <summary>
        /// Makes end node walkable and allow path finder to find the path.
        /// </summary>
        ALLOW,
        /// <summary>
        /// This will cause path finder to return back warning that path could not be found.
        /// </summary>
        DISALLOW
    }
}
