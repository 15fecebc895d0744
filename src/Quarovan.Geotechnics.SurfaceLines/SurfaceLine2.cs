using System.Collections.Generic;

namespace Quarovan.Geotechnics.SurfaceLines
{
    /// <summary>
    /// The surface line of a dike, given by its characteristic points.
    /// </summary>
    public class SurfaceLine2
    {
        public List<CharacteristicPoint> CharacteristicPoints { get; } = new List<CharacteristicPoint>();
    }
}
