/*
 * Plain settings for a genetic search. StabilityModel holds one get-only instance, so callers
 * change its properties in place. Every value starts at zero until it is set, Seed included.
 */
namespace Quarovan.Mathematics
{
    /// <summary>
    /// The settings of a genetic search.
    /// </summary>
    public class GeneticAlgorithmOptions
    {
        public int EliteCount { get; set; }

        public int PopulationCount { get; set; }

        public int GenerationCount { get; set; }

        public double MutationRate { get; set; }

        public double CrossOverScatterFraction { get; set; }

        public double CrossOverSinglePointFraction { get; set; }

        public double CrossOverDoublePointFraction { get; set; }

        public double MutationJumpFraction { get; set; }

        public double MutationCreepFraction { get; set; }

        public double MutationInverseFraction { get; set; }

        public double MutationCreepReduction { get; set; }

        public int Seed { get; set; }
    }
}
