using System.Collections.Generic;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.WaternetCreator;
using Quarovan.Stability;
using Quarovan.Standard.Logging;

namespace Quarovan.AssessmentMechanism
{
    /// <summary>
    /// The result of a stability calculation: its safety, its critical sliding curve, the waternet
    /// it ran with and its messages.
    /// </summary>
    public class StabilityAssessmentCalculationResult
    {
        public bool Calculated { get; set; }

        public double FactorOfSafety { get; set; }

        public double ZValue { get; set; }

        public Waternet Waternet { get; set; }

        public Location Location { get; set; }

        public SlidingCurve Curve { get; set; }

        public List<LogMessage> Messages { get; } = new List<LogMessage>();
    }
}
