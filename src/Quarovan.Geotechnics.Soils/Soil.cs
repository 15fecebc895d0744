/*
 * Holds one soil's unit weights and strength settings. Its five stochasts are get-only and created
 * with the soil, so callers change them in place, and each is kept apart from its scalar value.
 * StabilityModel.Stochasts yields them per soil in the order cohesion, friction angle, POP,
 * RatioCuPc, exponent.
 */
using Quarovan.Probabilistic;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// A soil with its unit weights, strength parameters and the stochasts of those parameters.
    /// </summary>
    public class Soil
    {
        public string Name { get; set; }

        public double AbovePhreaticLevel { get; set; }

        public double BelowPhreaticLevel { get; set; }

        public DilatancyType DilatancyType { get; set; }

        public double Cohesion { get; set; }

        public double FrictionAngle { get; set; }

        public bool UsePop { get; set; }

        public double POP { get; set; }

        public double RatioCuPc { get; set; }

        public double StrengthIncreaseExponent { get; set; }

        public double OCR { get; set; }

        public bool UseDefaultShearStrengthModel { get; set; }

        public ShearStrengthModel ShearStrengthModel { get; set; }

        /// <summary>
        /// Setting Cohesion does not touch this stochast; the example sets both to 5 on its own.
        /// </summary>
        public Stochast CohesionStochast { get; } = new Stochast();

        public Stochast FrictionAngleStochast { get; } = new Stochast();

        public Stochast POPStochast { get; } = new Stochast();

        public Stochast RatioCuPcStochast { get; } = new Stochast();

        public Stochast StrengthIncreaseExponentStochast { get; } = new Stochast();
    }
}
