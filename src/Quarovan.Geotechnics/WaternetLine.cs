using Quarovan.Geometry;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// A line of a waternet that takes its head from a head line or the phreatic line.
    /// </summary>
    public class WaternetLine : GeometryPointString
    {
        public GeometryPointString HeadLine { get; set; }
    }
}
