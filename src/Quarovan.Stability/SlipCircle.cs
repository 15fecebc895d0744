namespace Quarovan.Stability
{
    /// <summary>
    /// The settings of the slip circles: whether they are found automatically, and their orientation.
    /// </summary>
    public class SlipCircle
    {
        public bool Auto { get; set; }

        public GridOrientation Orientation { get; set; }
    }
}
