using Quarovan.Geometry;

namespace Quarovan.Geotechnics.SurfaceLines
{
    /// <summary>
    /// A geometry point of the surface line marked with what it is on the dike.
    /// </summary>
    public class CharacteristicPoint
    {
        public CharacteristicPointType CharacteristicPointType { get; set; }

        public GeometryPoint GeometryPoint { get; set; }

        /// <summary>
        /// The height of the point: its geometry point's Z.
        /// </summary>
        public double Z
        {
            get { return GeometryPoint.Z; }
            set { GeometryPoint.Z = value; }
        }
    }
}
