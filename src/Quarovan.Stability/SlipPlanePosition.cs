namespace Quarovan.Stability
{
    /// <summary>
    /// Where the Spencer slip planes lie.
    /// </summary>
    public enum SlipPlanePosition
    {
        High,
        Low
    }
}
