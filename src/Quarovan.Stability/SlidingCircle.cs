namespace Quarovan.Stability
{
    /// <summary>
    /// A sliding curve that is a circle.
    /// </summary>
    public class SlidingCircle : SlidingCurve
    {
    }
}
