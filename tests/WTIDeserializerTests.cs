/*
 * Checks that WTIDeserializer turns what WTISerializer writes back into a model or a result, by
 * round trips on the Samples objects and by editing the written XML before reading it. Most tests
 * compare values and use Assert.Same to check that keyed references resolve to the very objects
 * read elsewhere in the document. Several then write the read object again and expect the same
 * text. The bool passed to Serialize and Deserialize selects the stochastic form, and a stochastic
 * document read as deterministic is expected to fail.
 */
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using Quarovan.AssessmentMechanism;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Consolidation;
using Quarovan.Geotechnics.WaternetCreator;
using Xunit;

namespace Quarovan.Stability.IO.WTI.Tests
{
    /// <summary>
    /// The reading jobs of WTIDeserializer, on what WTISerializer writes.
    /// </summary>
    public class WTIDeserializerTests
    {
        [Fact]
        public void Deserialize_without_stochasts_gives_back_the_model_and_its_references()
        {
            string xml = WTISerializer.Serialize(Samples.Model(), false);

            StabilityModel read = WTIDeserializer.Deserialize(xml, false);

            // Samples.Model never sets CalculationModel, yet the read model is expected to carry
            // NormStabilityAssessment.
            Assert.Equal(CalculationModel.NormStabilityAssessment, read.CalculationModel);
            Assert.Equal((0.25, "Clay", 2.5, 40), (read.MaximumSliceWidth, read.Soils[0].Name, read.Location.WaterLevelRiver, read.GeneticAlgorithmOptions.PopulationCount));
            GeometryData geometry = read.SoilProfile.Geometry;
            SoilLayer2D clayLayer = read.SoilProfile.Surfaces[1];
            // Walks one chain of keys down from the clay layer: soil, surface, loop, curve and
            // point must each be the same instance as the entry in its list, not an equal copy.
            // Curves[2] heads the clay loop and starts at Points[2], as Samples builds them.
            Assert.Same(read.Soils[0], clayLayer.Soil);
            Assert.Same(geometry.Surfaces[1], clayLayer.GeometrySurface);
            Assert.Same(geometry.Loops[1], clayLayer.GeometrySurface.OuterLoop);
            Assert.Same(geometry.Curves[2], geometry.Loops[1].CurveList[0]);
            Assert.Same(geometry.Points[2], geometry.Curves[2].HeadPoint);
            Assert.Same(geometry.Points[5], read.SurfaceLine2.CharacteristicPoints[0].GeometryPoint);
            Waternet waternet = read.GeotechnicsData.CurrentWaternet;
            // A head line reference can resolve either to an entry in HeadLineList or to the
            // phreatic line itself.
            Assert.Same(waternet.HeadLineList[0], waternet.WaternetLineList[0].HeadLine);
            Assert.Same(waternet.PhreaticLine, waternet.WaternetLineList[1].HeadLine);
            Assert.Same(read.ConsolidationLoad, read.XMLConsolidationValues.Single().Consolidator);
            Assert.Same(clayLayer, read.XMLConsolidationValues.Single().Consolidated);
            // Writing the read model again must give identical text, so keys, order and number
            // formatting all survive the round trip.
            Assert.Equal(xml, WTISerializer.Serialize(read, false));
        }

        [Fact]
        public void Deserialize_with_stochasts_gives_back_every_stochast()
        {
            StabilityModel model = Samples.Model();
            string xml = WTISerializer.Serialize(model, true);

            StabilityModel read = WTIDeserializer.Deserialize(xml, true);

            // Compares the stochasts pairwise in list order by their four parameters, so a changed
            // order fails as well as a changed value.
            Assert.Equal(model.Stochasts.Select(s => (s.DistributionType, s.Mean, s.Deviation, s.Shift)), read.Stochasts.Select(s => (s.DistributionType, s.Mean, s.Deviation, s.Shift)));
            Assert.Same(read.Soils[1], read.SoilProfile.Surfaces[0].Soil);
            Assert.Equal(xml, WTISerializer.Serialize(read, true));
        }

        [Fact]
        public void DeserializeResult_gives_back_the_result()
        {
            string xml = WTISerializer.SerializeResult(Samples.Result());

            StabilityAssessmentCalculationResult read = WTIDeserializer.DeserializeResult(xml);

            Assert.Equal((true, 1.23, 0.45), (read.Calculated, read.FactorOfSafety, read.ZValue));
            // A plain SlidingCurve is expected here although Samples.Result built a SlidingCircle;
            // the next test shows the CurveType attribute choosing the subtype.
            Assert.Equal(typeof(SlidingCurve), read.Curve.GetType());
            // Samples.Result never sets Index, so the indexes 0 and 1 are expected to follow the
            // slice order.
            Assert.Equal(new[] { 0, 1 }, read.Curve.Slices.Select(s => s.Index));
            Slice slice = read.Curve.Slices[1];
            // Slice 1 was built with i = 1: TopLeft (9, 0.5), TopRight (10, 0.25) and BottomRight
            // Y -3.5.
            Assert.Equal((9.0, 0.5, 10.0, 0.25, -3.5), (slice.TopLeft.X, slice.TopLeft.Y, slice.TopRight.X, slice.TopRight.Y, slice.BottomRight.Y));
            Assert.Equal((22.5, 7.0, 21.0, 3.0, 4.0, 50.0), (slice.Phi, slice.PGrens, slice.PoreOnSurface, slice.HPoreOnSurface, slice.VPoreOnSurface, slice.Weight));
            Assert.Same(read.Waternet.PhreaticLine, read.Waternet.WaternetLineList[1].HeadLine);
            Assert.Equal(new[] { "Calculation finished", "Grid at its boundary" }, read.Messages.Select(m => m.Message));
            Assert.Equal(xml, WTISerializer.SerializeResult(read));
        }

        [Fact]
        public void DeserializeResult_reads_the_curve_type()
        {
            XDocument document = XDocument.Parse(WTISerializer.SerializeResult(Samples.Result()));
            // Edits one written result so that the same document can be read as each curve type in
            // turn.
            XElement curve = document.Root.Element("MinimumSafetyCurve");
            string[] names =
            {
                "ActiveCircleCenterX", "ActiveCircleCenterZ", "ActiveCircleRadius", "PassiveCircleCenterX", "PassiveCircleCenterZ", "PassiveCircleRadius",
                "NonIteratedHorizontaleForce", "NonIteratedActiveForce", "NonIteratedPassiveForce", "IteratedHorizontaleForce", "IteratedActiveForce",
                "IteratedPassiveForce", "DrivingMomentActive", "DrivingMomentPassive", "ResistingMomentActive", "ResistingMomentPassive"
            };
            // Each of the 16 attributes gets its position plus one, so a value that lands in the
            // wrong property shows up in the comparison below; NonIteratedHorizontaleForce, for
            // example, gets 7 and must reach HorizontalForce0.
            for (int i = 0; i < names.Length; i++)
            {
                curve.SetAttributeValue(names[i], i + 1);
            }
            curve.SetAttributeValue("LeftCircleIsActive", "true");

            curve.SetAttributeValue("CurveType", "DualCircle");
            SlidingDualCircle dual = Assert.IsType<SlidingDualCircle>(WTIDeserializer.DeserializeResult(document.ToString()).Curve);
            Assert.Equal(Enumerable.Range(1, 16).Select(i => (double)i), new[]
            {
                dual.ActiveCircle.X, dual.ActiveCircle.Y, dual.ActiveRadius, dual.PassiveCircle.X, dual.PassiveCircle.Y, dual.PassiveRadius,
                dual.HorizontalForce0, dual.ActiveForce0, dual.PassiveForce0, dual.HorizontalForce, dual.ActiveForce,
                dual.PassiveForce, dual.DrivingMomentActive, dual.DrivingMomentPassive, dual.ResistingMomentActive, dual.ResistingMomentPassive
            });
            Assert.True(dual.LeftCircleIsActive);
            // The two slices written for the circle are still read when the curve is a dual
            // circle.
            Assert.Equal(2, dual.Slices.Count);

            // Only CurveType changes, so the dual circle attributes stay in the document for these
            // two reads.
            curve.SetAttributeValue("CurveType", "Circle");
            Assert.IsType<SlidingCircle>(WTIDeserializer.DeserializeResult(document.ToString()).Curve);
            curve.SetAttributeValue("CurveType", "Plane");
            Assert.IsType<SlidingPlane>(WTIDeserializer.DeserializeResult(document.ToString()).Curve);
        }

        [Theory]
        [InlineData("missing attribute")]
        [InlineData("text for a number")]
        [InlineData("stochastic read as deterministic")]
        [InlineData("missing soil stochast")]
        public void Deserialize_refuses_a_document_the_schemas_do_not_accept(string fault)
        {
            // fault.Contains("stochast") is true for the last two cases, so both write the
            // stochastic form. Only "missing soil stochast" is read back as stochastic.
            // "stochastic read as deterministic" needs no edit, because reading a stochastic
            // document as deterministic is itself the fault.
            XDocument document = XDocument.Parse(WTISerializer.Serialize(Samples.Model(), fault.Contains("stochast")));
            // The first Soil element is clay's, written from Soils[0].
            XElement soil = document.Root.Descendants("Soil").First();
            switch (fault)
            {
                case "missing attribute": soil.Attribute("Cohesion").Remove(); break;
                case "text for a number": document.Root.SetAttributeValue("MaximumSliceWidth", "wide"); break;
                case "missing soil stochast": soil.Element("CohesionStochast").Remove(); break;
            }

            // Every case must fail schema validation with XmlSchemaValidationException rather than
            // with some other error.
            Assert.Throws<XmlSchemaValidationException>(() => WTIDeserializer.Deserialize(document.ToString(), fault == "missing soil stochast"));
        }

        [Fact]
        public void A_uniform_load_that_consolidates_a_layer_reads_back_as_the_consolidator()
        {
            StabilityModel model = Samples.Model();
            // Added after the sample's own value, so after reading it is
            // XMLConsolidationValues[1]; here the first uniform load consolidates the sand layer.
            model.XMLConsolidationValues.Add(new ConsolidationValue { Consolidator = model.UniformLoads[0], Consolidated = model.SoilProfile.Surfaces[0], Value = 0.6 });

            StabilityModel read = WTIDeserializer.Deserialize(WTISerializer.Serialize(model, false), false);

            ConsolidationValue value = read.XMLConsolidationValues[1];
            Assert.Same(read.UniformLoads[0], value.Consolidator);
            Assert.Same(read.SoilProfile.Surfaces[0], value.Consolidated);
        }

        [Fact]
        public void A_generated_waternet_is_written_again_as_generated()
        {
            XDocument document = XDocument.Parse(WTISerializer.Serialize(Samples.Model(), false));
            // Only the IsGenerated flag changes; the waternet content written from the sample
            // stays.
            document.Root.Element("Waternet").SetAttributeValue("IsGenerated", "true");

            StabilityModel read = WTIDeserializer.Deserialize(document.ToString(), false);

            // The flag maps to GeneratedWithPL1 on the location and must be written back as
            // "true".
            Assert.Equal(WaternetCreationMode.GeneratedWithPL1, read.Location.WaternetCreationMode);
            Assert.Equal("true", (string)XDocument.Parse(WTISerializer.Serialize(read, false)).Root.Element("Waternet").Attribute("IsGenerated"));
        }

        [Fact]
        public void An_empty_upper_slip_plane_reads_back_empty_before_the_lower_one()
        {
            StabilityModel model = Samples.Model();
            // Only the points are cleared; the plane itself stays first in the list.
            model.SlipPlanes[0].Points.Clear();

            StabilityModel read = WTIDeserializer.Deserialize(WTISerializer.Serialize(model, false), false);

            // Both planes survive, the empty one still first, and the lower one keeps its points
            // (2, -5) and (18, -5).
            Assert.Equal(2, read.SlipPlanes.Count);
            Assert.Empty(read.SlipPlanes[0].Points);
            Assert.Equal(new[] { (2.0, -5.0), (18.0, -5.0) }, read.SlipPlanes[1].Points.Select(p => (p.X, p.Z)));
        }
    }
}
