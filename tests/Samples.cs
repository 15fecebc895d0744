/*
 * Builds one fixed stability model and one fixed calculation result that the serializer and
 * deserializer tests write, read and compare. Model fills its geometry in a fixed order: points,
 * then curves that pick points by index, then layers that pick curves by index, so each step
 * depends on the lists the step before filled. FillWaternet serves both builders, so the model and
 * the result carry the same waternet. The tests rely on these positions and values, for example
 * Soils[0] being clay and Surfaces[1] the clay layer, so reordering a line here changes what they
 * check.
 */
using Quarovan.AssessmentMechanism;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Consolidation;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.WaternetCreator;
using Quarovan.Probabilistic;
using Quarovan.Standard.Logging;

namespace Quarovan.Stability.IO.WTI.Tests
{
    /// <summary>
    /// Builds the model and the result that the tests write and read.
    /// </summary>
    public static class Samples
    {
        /// <summary>
        /// A clay dike body on a sand layer, with a waternet, a load, a stress and search settings.
        /// </summary>
        public static StabilityModel Model()
        {
            StabilityModel model = new StabilityModel
            {
                ModelOption = ModelOptions.UpliftVan, SearchAlgorithm = SearchAlgorithm.Genetic, MoveGrid = true,
                MaximumSliceWidth = 0.25, ModelUncertaintyParameter = 1.05, PreconsolidationStressModelFactor = 0.9,
                SlipPlanePosition = SlipPlanePosition.Low, MaxAllowedAngleBetweenSlices = 45
            };
            // Clay is added first, so it is Soils[0] and gets key 1 in the written document; sand
            // is Soils[1] with key 2.
            Soil clay = new Soil { Name = "Clay", Cohesion = 4.5, FrictionAngle = 22.5, ShearStrengthModel = ShearStrengthModel.Undrained, DilatancyType = DilatancyType.Phi };
            Soil sand = new Soil { Name = "Sand", FrictionAngle = 30, AbovePhreaticLevel = 19, UsePop = true };
            // The four values are distinct, Lognormal, 4.5, 0.9 and 0.1, so the serializer test
            // can tell each attribute apart when it reads them back.
            SetStochast(clay.CohesionStochast, DistributionType.Lognormal, 4.5, 0.9, 0.1);
            SetStochast(model.ModelUncertaintyParameterStochast, DistributionType.Normal, 1, 0.05, 0);
            model.Soils.AddRange(new[] { clay, sand });

            GeometryData geometry = model.SoilProfile.Geometry;
            geometry.Right = 20;
            geometry.Bottom = -10;
            // Six points of a profile 20 wide in the x-z plane, with Y left at 0: indexes 0 to 3
            // bound the sand from z = -10 to -4, and 4 and 5 raise the right and left edges to z =
            // 0.
            foreach (var (x, z) in new[] { (0.0, -10.0), (20.0, -10.0), (20.0, -4.0), (0.0, -4.0), (20.0, 0.0), (0.0, 0.0) })
            {
                geometry.Points.Add(new GeometryPoint(x, 0, z));
            }
            // Curves join points by index; curve 2 runs from point 2 (20, -4) to point 3 (0, -4)
            // and is the boundary both layers share, so it appears in both loops below.
            foreach (var (head, end) in new[] { (0, 1), (1, 2), (2, 3), (3, 0), (2, 4), (4, 5), (5, 3) })
            {
                geometry.Curves.Add(new GeometryCurve { HeadPoint = geometry.Points[head], EndPoint = geometry.Points[end] });
            }
            // The sand loop is the lower rectangle, curves 0 to 3, and becomes Surfaces[0] as an
            // aquifer; the clay loop uses curves 2, 4, 5 and 6 above it and becomes Surfaces[1].
            AddLayer(model, sand, true, 0, 1, 2, 3);
            AddLayer(model, clay, false, 2, 4, 5, 6);
            // Points[5] is (0, 0), the sixth point, which the serializer test expects to be
            // referenced by key 8.
            model.SurfaceLine2.CharacteristicPoints.Add(new CharacteristicPoint { CharacteristicPointType = CharacteristicPointType.DikeTopAtPolder, GeometryPoint = geometry.Points[5] });
            model.Location.WaterLevelRiver = 2.5;
            model.Location.DikeSoilScenario = DikeSoilScenario.SandDikeOnClay;
            model.Location.DrainageConstructionPresent = true;

            PreConsolidationStress stress = new PreConsolidationStress { X = 10, Z = -6, StressValue = 55 };
            SetStochast(stress.StressStochast, DistributionType.LognormalMuSigma, 55, 5.5, 0);
            model.SoilProfile.PreconsolidationStresses.Add(stress);
            model.UniformLoads.Add(new UniformLoad { Magnitude = 13, XStart = 8, XEnd = 12, LoadType = UniformLoad.LoadTypeEnum.Temporary });
            // Must come after the AddLayer calls, because Surfaces[1] exists only once both layers
            // have been added.
            model.XMLConsolidationValues.Add(new ConsolidationValue { Consolidator = model.ConsolidationLoad, Consolidated = model.SoilProfile.Surfaces[1], Value = 0.8 });
            model.MultiplicationFactorsCPhiForUpliftList.Add(new MultiplicationFactorOnCPhiForUplift { UpliftFactor = 1.2, MultiplicationFactor = 0.5 });
            FillWaternet(model.GeotechnicsData.CurrentWaternet);

            // The first plane lies along z = 0 and the second along z = -5; a deserializer test
            // empties the first to check that this order survives.
            model.SlipPlanes.Add(new SlipPlane());
            model.SlipPlanes.Add(new SlipPlane());
            model.SlipPlanes[0].Points.AddRange(new[] { new GeometryPoint(2, 0, 0), new GeometryPoint(18, 0, 0) });
            model.SlipPlanes[1].Points.AddRange(new[] { new GeometryPoint(2, 0, -5), new GeometryPoint(18, 0, -5) });
            model.SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft = 3;
            model.SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZNumber = 6;
            model.SlipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZTop = -4.5;
            model.SlipPlaneUpliftVan.ActiveSide = ActiveSideType.Right;
            model.SlipCircle.Orientation = GridOrientation.Outwards;
            model.SlipPlaneConstraints.XEntryMax = 9;
            model.GeneticAlgorithmOptions.PopulationCount = 40;
            model.LevenbergMarquardtOptions.DriftGrant = 0.01;
            return model;
        }

        /// <summary>
        /// A calculated result on a circle of two slices, with its waternet and two messages.
        /// </summary>
        public static StabilityAssessmentCalculationResult Result()
        {
            StabilityAssessmentCalculationResult result = new StabilityAssessmentCalculationResult
            {
                Calculated = true, FactorOfSafety = 1.23, ZValue = 0.45, Waternet = new Waternet(), Location = new Location(), Curve = new SlidingCircle()
            };
            FillWaternet(result.Waternet);
            // Slice i spans x = 8 + i to 9 + i, so slice 1 has TopLeft X 9, TopRight X 10 and
            // PoreOnSurface 21, the values the tests compare.
            for (int i = 0; i < 2; i++)
            {
                result.Curve.Slices.Add(new Slice
                {
                    TopLeft = new Point2D { X = 8 + i, Y = 0.5 }, TopRight = new Point2D { X = 9 + i, Y = 0.25 },
                    BottomLeft = new Point2D { X = 8 + i, Y = -3 }, BottomRight = new Point2D { X = 9 + i, Y = -3.5 },
                    Cohesion = 5, Phi = 22.5, PGrens = 7, PoreOnSurface = 20 + i, HPoreOnSurface = 3, VPoreOnSurface = 4, Weight = 50
                });
            }
            result.Messages.Add(new LogMessage { MessageType = LogMessageType.Info, Message = "Calculation finished" });
            result.Messages.Add(new LogMessage { MessageType = LogMessageType.Warning, Message = "Grid at its boundary" });
            return result;
        }

        private static void SetStochast(Stochast stochast, DistributionType type, double mean, double deviation, double shift)
        {
            stochast.DistributionType = type;
            stochast.Mean = mean;
            stochast.Deviation = deviation;
            stochast.Shift = shift;
        }

        /// <summary>
        /// Adds the loop and the surface to the geometry lists in the same call that adds the
        /// layer, so each layer, loop and surface share one index; the deserializer test relies on
        /// this with Surfaces[1] and Loops[1].
        /// </summary>
        private static void AddLayer(StabilityModel model, Soil soil, bool isAquifer, params int[] curves)
        {
            GeometryData geometry = model.SoilProfile.Geometry;
            GeometryLoop loop = new GeometryLoop();
            foreach (int curve in curves)
            {
                loop.CurveList.Add(geometry.Curves[curve]);
            }
            GeometrySurface surface = new GeometrySurface { OuterLoop = loop };
            geometry.Loops.Add(loop);
            geometry.Surfaces.Add(surface);
            model.SoilProfile.Surfaces.Add(new SoilLayer2D { Soil = soil, GeometrySurface = surface, IsAquifer = isAquifer });
        }

        /// <summary>
        /// The order of WaternetLineList matters to the tests: index 0, Top of sand, refers to the
        /// head line, and index 1, Dike body, refers to the phreatic line.
        /// </summary>
        private static void FillWaternet(Waternet waternet)
        {
            waternet.UnitWeight = 9.81;
            waternet.PhreaticLine = new PhreaticLine { Name = "Phreatic line" };
            waternet.PhreaticLine.Points.AddRange(new[] { new GeometryPoint(0, 0, -1), new GeometryPoint(20, 0, -2) });
            HeadLine headLine = new HeadLine { Name = "Head line 1" };
            headLine.Points.AddRange(new[] { new GeometryPoint(0, 0, -3), new GeometryPoint(20, 0, -3) });
            waternet.HeadLineList.Add(headLine);
            WaternetLine onHeadLine = new WaternetLine { Name = "Top of sand", HeadLine = headLine };
            onHeadLine.Points.AddRange(new[] { new GeometryPoint(0, 0, -4), new GeometryPoint(20, 0, -4) });
            WaternetLine onPhreaticLine = new WaternetLine { Name = "Dike body", HeadLine = waternet.PhreaticLine };
            onPhreaticLine.Points.AddRange(new[] { new GeometryPoint(0, 0, 0), new GeometryPoint(20, 0, 0) });
            waternet.WaternetLineList.AddRange(new[] { onHeadLine, onPhreaticLine });
        }
    }
}
