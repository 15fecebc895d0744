namespace Quarovan.Stability
{
    /// <summary>
    /// A grid of circle centres: its bounds and the number of points and intervals on each axis.
    /// </summary>
    public class SlipCircleGrid
    {
        public double GridXLeft { get; set; }

        public double GridXRight { get; set; }

        public double GridZTop { get; set; }

        public double GridZBottom { get; set; }

        public int GridXNumber { get; set; }

        public int GridZNumber { get; set; }

        public int ZIntervalNumber { get; set; }

        public int XIntervalNumber { get; set; }
    }
}
