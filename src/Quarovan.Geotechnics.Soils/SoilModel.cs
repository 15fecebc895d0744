using System.Collections.Generic;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// The soils of a model.
    /// </summary>
    public class SoilModel
    {
        public List<Soil> Soils { get; } = new List<Soil>();
    }
}
