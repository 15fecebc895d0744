using System.Collections.Generic;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// A two-dimensional soil profile: its geometry, its layers and its preconsolidation stresses.
    /// </summary>
    public class SoilProfile2D
    {
        public GeometryData Geometry { get; } = new GeometryData();

        public List<SoilLayer2D> Surfaces { get; } = new List<SoilLayer2D>();

        public List<PreConsolidationStress> PreconsolidationStresses { get; } = new List<PreConsolidationStress>();
    }
}
