using System.Collections.Generic;

namespace Quarovan.Geometry
{
    /// <summary>
    /// A named polyline through geometry points.
    /// </summary>
    public class GeometryPointString
    {
        public string Name { get; set; }

        public List<GeometryPoint> Points { get; } = new List<GeometryPoint>();
    }
}
