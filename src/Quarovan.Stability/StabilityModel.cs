using System.Collections.Generic;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Consolidation;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Mathematics;
using Quarovan.Probabilistic;

namespace Quarovan.Stability
{
    /// <summary>
    /// A dike stability model: its soils, soil profile, surface line, location, loads, waternet and
    /// the settings of the slip plane search.
    /// </summary>
    public class StabilityModel
    {
        public CalculationModel CalculationModel { get; set; }

        public bool MoveGrid { get; set; }

        public double MaximumSliceWidth { get; set; }

        public SearchAlgorithm SearchAlgorithm { get; set; }

        public ModelOptions ModelOption { get; set; }

        public bool OnlyMinimumSafetyCurve { get; set; }

        public double ModelUncertaintyParameter { get; set; }

        public Stochast ModelUncertaintyParameterStochast { get; } = new Stochast();

        public SoilModel SoilModel { get; } = new SoilModel();

        /// <summary>
        /// The soils of the soil model.
        /// </summary>
        public List<Soil> Soils
        {
            get { return SoilModel.Soils; }
        }

        public SoilProfile2D SoilProfile { get; } = new SoilProfile2D();

        public SurfaceLine2 SurfaceLine2 { get; } = new SurfaceLine2();

        public StabilityLocation Location { get; } = new StabilityLocation();

        public double PreconsolidationStressModelFactor { get; set; }

        public List<UniformLoad> UniformLoads { get; } = new List<UniformLoad>();

        /// <summary>
        /// The load that consolidation values name; the model creates one, and a caller may set one
        /// of its uniform loads in its place.
        /// </summary>
        public UniformLoad ConsolidationLoad { get; set; } = new UniformLoad();

        public List<ConsolidationValue> XMLConsolidationValues { get; } = new List<ConsolidationValue>();

        public List<MultiplicationFactorOnCPhiForUplift> MultiplicationFactorsCPhiForUpliftList { get; } = new List<MultiplicationFactorOnCPhiForUplift>();

        public GeotechnicsData GeotechnicsData { get; } = new GeotechnicsData();

        public List<SlipPlane> SlipPlanes { get; } = new List<SlipPlane>();

        public bool AutoGenerateGeneticSpencer { get; set; }

        public SlipPlanePosition SlipPlanePosition { get; set; }

        public SlipPlaneUpliftVan SlipPlaneUpliftVan { get; } = new SlipPlaneUpliftVan();

        public SlipCircle SlipCircle { get; } = new SlipCircle();

        public SlipplaneConstraints SlipPlaneConstraints { get; } = new SlipplaneConstraints();

        public double MaxAllowedAngleBetweenSlices { get; set; }

        public double RequiredForcePointsInSlices { get; set; }

        public GeneticAlgorithmOptions GeneticAlgorithmOptions { get; } = new GeneticAlgorithmOptions();

        public LevenbergMarquardtOptions LevenbergMarquardtOptions { get; } = new LevenbergMarquardtOptions();

        /// <summary>
        /// Every stochast of the model: the model uncertainty, the five of each soil and that of
        /// each preconsolidation stress.
        /// </summary>
        public IEnumerable<Stochast> Stochasts
        {
            get
            {
                yield return ModelUncertaintyParameterStochast;
                foreach (Soil soil in Soils)
                {
                    yield return soil.CohesionStochast;
                    yield return soil.FrictionAngleStochast;
                    yield return soil.POPStochast;
                    yield return soil.RatioCuPcStochast;
                    yield return soil.StrengthIncreaseExponentStochast;
                }
                foreach (PreConsolidationStress stress in SoilProfile.PreconsolidationStresses)
                {
                    yield return stress.StressStochast;
                }
            }
        }
    }
}
