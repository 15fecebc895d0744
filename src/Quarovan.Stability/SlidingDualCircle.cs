using Quarovan.Geometry;

namespace Quarovan.Stability
{
    /// <summary>
    /// A sliding curve of two circles, an active and a passive one, with the forces and moments on them.
    /// </summary>
    public class SlidingDualCircle : SlidingCurve
    {
        public Point2D ActiveCircle { get; } = new Point2D();

        public double ActiveRadius { get; set; }

        public Point2D PassiveCircle { get; } = new Point2D();

        public double PassiveRadius { get; set; }

        public double HorizontalForce0 { get; set; }

        public double ActiveForce0 { get; set; }

        public double PassiveForce0 { get; set; }

        public double HorizontalForce { get; set; }

        public double ActiveForce { get; set; }

        public double PassiveForce { get; set; }

        public double DrivingMomentActive { get; set; }

        public double DrivingMomentPassive { get; set; }

        public double ResistingMomentActive { get; set; }

        public double ResistingMomentPassive { get; set; }

        public bool LeftCircleIsActive { get; set; }
    }
}
