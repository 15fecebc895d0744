namespace Quarovan.Stability
{
    /// <summary>
    /// The bounds that a slip plane must keep.
    /// </summary>
    public class SlipplaneConstraints
    {
        public double SlipPlaneMinDepth { get; set; }

        public double SlipPlaneMinLength { get; set; }

        public double XEntryMin { get; set; }

        public double XEntryMax { get; set; }
    }
}
