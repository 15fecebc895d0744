using System.Collections.Generic;

namespace Quarovan.Geometry
{
    /// <summary>
    /// The geometry of a soil profile: its points, curves, loops and surfaces, and its bounds.
    /// </summary>
    public class GeometryData
    {
        public List<GeometryPoint> Points { get; } = new List<GeometryPoint>();

        public List<GeometryCurve> Curves { get; } = new List<GeometryCurve>();

        public List<GeometryLoop> Loops { get; } = new List<GeometryLoop>();

        public List<GeometrySurface> Surfaces { get; } = new List<GeometrySurface>();

        public double Left { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }
    }
}
