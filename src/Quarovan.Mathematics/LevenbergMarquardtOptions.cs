namespace Quarovan.Mathematics
{
    /// <summary>
    /// The settings of a Levenberg-Marquardt search.
    /// </summary>
    public class LevenbergMarquardtOptions
    {
        public int IterationCount { get; set; }

        public double Shift { get; set; }

        public double DriftGrant { get; set; }

        public int ParameterCount { get; set; }

        public int VariableCount { get; set; }
    }
}
