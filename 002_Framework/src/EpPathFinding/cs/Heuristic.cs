namespace EpPathFinding.cs
{
    /// <summary>
    /// Heuristic modes. Check for more details about each on wiki article of heuristics.
    /// </summary>
    public enum HeuristicMode
    {
        #region Heuristic modes

        /// <summary>
        /// For dx 3 and dy 4, Manhattan gives 7, Euclidean 5 and Chebyshev 4. MANHATTAN is the
        /// default value.
        /// </summary>
        MANHATTAN,
        EUCLIDEAN,
        CHEBYSHEV
        #endregion
    }

    /// <summary>
    /// Heuristic delegate to declare heuristic functions.
    /// </summary>
    /// <param name="iDx">Difference in x</param>
    /// <param name="iDy">Difference in y</param>
    /// <returns>Computed heuristic. Weight is not applied here.</returns>
    public delegate float HeuristicDelegate(int iDx, int iDy);
}
