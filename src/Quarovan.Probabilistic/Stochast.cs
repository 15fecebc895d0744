namespace Quarovan.Probabilistic
{
    /// <summary>
    /// A stochastic parameter: its distribution type, mean, deviation and shift.
    /// </summary>
    public class Stochast
    {
        public DistributionType DistributionType { get; set; }

        public double Mean { get; set; }

        public double Deviation { get; set; }

        public double Shift { get; set; }
    }
}
