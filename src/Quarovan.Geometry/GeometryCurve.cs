namespace Quarovan.Geometry
{
    /// <summary>
    /// A straight curve of the geometry between two of its points.
    /// </summary>
    public class GeometryCurve
    {
        public GeometryPoint HeadPoint { get; set; }

        public GeometryPoint EndPoint { get; set; }
    }
}
