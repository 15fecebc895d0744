namespace Quarovan.Geometry
{
    /// <summary>
    /// A point in the plane of a calculation result.
    /// </summary>
    public class Point2D
    {
        public double X { get; set; }

        public double Y { get; set; }
    }
}
