using System.Collections.Generic;

namespace Quarovan.Geometry
{
    /// <summary>
    /// A closed loop of geometry curves.
    /// </summary>
    public class GeometryLoop
    {
        public List<GeometryCurve> CurveList { get; } = new List<GeometryCurve>();
    }
}
