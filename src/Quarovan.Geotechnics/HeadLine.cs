using Quarovan.Geometry;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// A line of piezometric head in a waternet.
    /// </summary>
    public class HeadLine : GeometryPointString
    {
    }
}
