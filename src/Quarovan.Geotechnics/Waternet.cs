using System.Collections.Generic;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The water pressures of a model: a phreatic line, head lines and the waternet lines on them.
    /// </summary>
    public class Waternet
    {
        public PhreaticLine PhreaticLine { get; set; }

        public List<HeadLine> HeadLineList { get; } = new List<HeadLine>();

        public List<WaternetLine> WaternetLineList { get; } = new List<WaternetLine>();

        public double UnitWeight { get; set; }

        public bool IsGenerated { get; set; }
    }
}
