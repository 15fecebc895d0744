namespace Quarovan.Geometry
{
    /// <summary>
    /// A point of the geometry, in X (along the profile), Y and Z (height).
    /// </summary>
    public class GeometryPoint
    {
        public GeometryPoint()
        {
        }

        public GeometryPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }
}
