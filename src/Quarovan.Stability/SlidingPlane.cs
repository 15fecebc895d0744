namespace Quarovan.Stability
{
    /// <summary>
    /// A sliding curve that is a plane.
    /// </summary>
    public class SlidingPlane : SlidingCurve
    {
    }
}
