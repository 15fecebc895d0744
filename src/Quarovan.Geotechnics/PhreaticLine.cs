using Quarovan.Geometry;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The phreatic line of a waternet.
    /// </summary>
    public class PhreaticLine : GeometryPointString
    {
    }
}
