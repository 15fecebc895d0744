using System.Collections.Generic;

namespace Quarovan.Geometry
{
    /// <summary>
    /// A surface of the geometry: an outer loop with the loops cut out of it.
    /// </summary>
    public class GeometrySurface
    {
        public GeometryLoop OuterLoop { get; set; }

        public List<GeometryLoop> InnerLoops { get; } = new List<GeometryLoop>();
    }
}
