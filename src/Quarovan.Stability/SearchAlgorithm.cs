namespace Quarovan.Stability
{
    /// <summary>
    /// How the critical slip plane is searched for.
    /// </summary>
    public enum SearchAlgorithm
    {
        Grid,
        Genetic,
        LevenbergMarquardt
    }
}
