namespace Quarovan.Stability
{
    /// <summary>
    /// The side of an Uplift-Van slip plane that is active.
    /// </summary>
    public enum ActiveSideType
    {
        Left,
        Right
    }
}
