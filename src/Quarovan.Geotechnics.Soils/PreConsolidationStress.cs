using Quarovan.Probabilistic;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// A preconsolidation stress measured at a point of the soil profile.
    /// </summary>
    public class PreConsolidationStress
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public double StressValue { get; set; }

        public Stochast StressStochast { get; } = new Stochast();
    }
}
