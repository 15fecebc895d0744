namespace Quarovan.Stability
{
    /// <summary>
    /// The search space of an Uplift-Van calculation: a left and a right grid, the tangent lines
    /// and the active side.
    /// </summary>
    public class SlipPlaneUpliftVan
    {
        public SlipCircleGrid SlipPlaneLeftGrid { get; } = new SlipCircleGrid();

        public SlipCircleGrid SlipPlaneRightGrid { get; } = new SlipCircleGrid();

        public SlipCircleTangentLine SlipCircleTangentLine { get; } = new SlipCircleTangentLine();

        public ActiveSideType ActiveSide { get; set; }
    }
}
