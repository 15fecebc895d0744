/*
 * Holds the corners and the stress, pressure and force values of one slice of a sliding curve. The
 * four corners are Point2D references that stay null until set. In the example, X runs along the
 * profile and Y is the height: the slice bottoms lie at y -3 and -3.5, below tops at 0.
 */
using Quarovan.Geometry;

namespace Quarovan.Stability
{
    /// <summary>
    /// A slice of a sliding curve: its four corners and the stresses, pressures and forces on it.
    /// </summary>
    public class Slice
    {
        /// <summary>
        /// Stays zero unless set; the example leaves it unset, so both of its slices carry index 0.
        /// </summary>
        public int Index { get; set; }

        public Point2D TopLeft { get; set; }

        public Point2D TopRight { get; set; }

        public Point2D BottomLeft { get; set; }

        public Point2D BottomRight { get; set; }

        public double Cohesion { get; set; }

        public double Phi { get; set; }

        public double PGrens { get; set; }

        public double OCR { get; set; }

        public double POP { get; set; }

        public double DegreeofConsolidationPorePressure { get; set; }

        public double PorePressureDueToDegreeOfConsolidationLoad { get; set; }

        public double Dilatancy { get; set; }

        public double ExternalLoad { get; set; }

        public double HydrostaticPorePressure { get; set; }

        public double LeftForce { get; set; }

        public double LeftForceAngle { get; set; }

        public double LeftForceY { get; set; }

        public double RightForce { get; set; }

        public double RightForceAngle { get; set; }

        public double RightForceY { get; set; }

        public double LoadStress { get; set; }

        public double NormalStress { get; set; }

        public double PoreOnSurface { get; set; }

        public double HPoreOnSurface { get; set; }

        public double VPoreOnSurface { get; set; }

        public double PiezometricPorePressure { get; set; }

        public double EffectiveStress { get; set; }

        public double ExcessPorePressure { get; set; }

        public double ShearStress { get; set; }

        public double SoilStress { get; set; }

        public double TotalPorePressure { get; set; }

        public double TotalStress { get; set; }

        /// <summary>
        /// Set by the caller with the other values; nothing here derives it from the corners or the
        /// unit weights.
        /// </summary>
        public double Weight { get; set; }
    }
}
