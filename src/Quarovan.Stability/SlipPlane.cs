using Quarovan.Geometry;

namespace Quarovan.Stability
{
    /// <summary>
    /// A slip plane given by its points, as a Spencer calculation takes it.
    /// </summary>
    public class SlipPlane : GeometryPointString
    {
    }
}
