using System.Collections.Generic;

namespace Quarovan.Stability
{
    /// <summary>
    /// A sliding curve, cut into slices.
    /// </summary>
    public class SlidingCurve
    {
        public List<Slice> Slices { get; } = new List<Slice>();
    }
}
