namespace Quarovan.Stability
{
    /// <summary>
    /// The tangent lines of the slip circles: their range, number and spacing.
    /// </summary>
    public class SlipCircleTangentLine
    {
        public double MaxSpacingBetweenBoundaries { get; set; }

        public double TangentLineZTop { get; set; }

        public double TangentLineZBottom { get; set; }

        public int TangentLineNumber { get; set; }

        public bool AutomaticAtBoundaries { get; set; }
    }
}
