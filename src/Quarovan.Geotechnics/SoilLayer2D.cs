using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// A layer of a soil profile: a geometry surface filled with one soil.
    /// </summary>
    public class SoilLayer2D
    {
        public Soil Soil { get; set; }

        public GeometrySurface GeometrySurface { get; set; }

        public bool IsAquifer { get; set; }
    }
}
