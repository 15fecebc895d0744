namespace Quarovan.Stability
{
    /// <summary>
    /// The factor by which cohesion and friction are multiplied at a given uplift factor.
    /// </summary>
    public class MultiplicationFactorOnCPhiForUplift
    {
        public double UpliftFactor { get; set; }

        public double MultiplicationFactor { get; set; }
    }
}
