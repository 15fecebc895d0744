/*
 * Checks what WTISerializer writes, by parsing its output with LINQ to XML and reading elements
 * and attributes by name. The model tests run on Samples.Model with or without the stochastic form
 * and check keys, references, stochasts, number format and which entries are left out. Other tests
 * cover the result document, the validation document and CanSerialize. The expected keys run
 * upward from 1 in writing order, soils first, then points, then curves, and a reference repeats
 * the key of the object it points at.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Consolidation;
using Quarovan.Geotechnics.Soils;
using Quarovan.Probabilistic;
using Quarovan.Standard.Data;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Validation;
using Xunit;

namespace Quarovan.Stability.IO.WTI.Tests
{
    /// <summary>
    /// The writing jobs of WTISerializer and the rules they rest on.
    /// </summary>
    public class WTISerializerTests
    {
        /// <summary>
        /// A minimal IValidationResult: the positional record's properties supply the interface's
        /// three getters.
        /// </summary>
        private record ValidationResult(LogMessageType MessageType, string Text, object Subject) : IValidationResult;

        /// <summary>
        /// Returns the Key attribute of each direct child with the given name, in document order;
        /// the string conversion of a missing XAttribute gives null.
        /// </summary>
        private static IEnumerable<string> Keys(XElement parent, string name)
        {
            return parent.Elements(name).Select(e => (string)e.Attribute("Key"));
        }

        [Fact]
        public void Serialize_without_stochasts_writes_keyed_references()
        {
            XElement root = XDocument.Parse(WTISerializer.Serialize(Samples.Model(), false)).Root;

            Assert.Equal("WTIStabilityModel", root.Name.LocalName);
            // Keys continue across lists: the two soils take 1 and 2, the six points 3 to 8 and
            // the seven curves 9 to 15.
            Assert.Equal(new[] { "1", "2" }, Keys(root.Element("SoilModel").Element("Soils"), "Soil"));
            XElement geometry = root.Element("SoilProfile").Element("Geometry");
            Assert.Equal(new[] { "3", "4", "5", "6", "7", "8" }, Keys(geometry.Element("Points"), "Point"));
            Assert.Equal(Enumerable.Range(9, 7).Select(k => k.ToString()), Keys(geometry.Element("Curves"), "Curve"));
            // Points[5], the sixth point, has key 8.
            Assert.Equal("8", (string)root.Descendants("CharacteristicPoint").Single().Element("GeometryPoint").Attribute("Key"));
            XElement[] layers = root.Element("SoilProfile").Element("Surfaces").Elements("Surface").ToArray();
            // Surfaces[0] is the sand layer, so it refers to sand's key 2 and the clay layer
            // refers to key 1; each layer's Surface attribute matches the key of the geometry
            // surface at the same position.
            Assert.Equal(new[] { "2", "1" }, layers.Select(l => (string)l.Attribute("Soil")));
            Assert.Equal(Keys(geometry.Element("Surfaces"), "Surface"), layers.Select(l => (string)l.Attribute("Surface")));
            XElement waternet = root.Element("Waternet");
            XElement[] waternetLines = waternet.Element("WaternetLines").Elements("WaternetLine").ToArray();
            Assert.Equal((string)waternet.Element("HeadLines").Element("HeadLine").Attribute("Key"), (string)waternetLines[0].Attribute("AssociatedHeadLine"));
            Assert.Equal((string)waternet.Element("PhreaticLine").Attribute("Key"), (string)waternetLines[1].Attribute("AssociatedHeadLine"));
            // The deterministic form writes no element whose name ends in Stochast.
            Assert.DoesNotContain(root.Descendants(), e => e.Name.LocalName.EndsWith("Stochast"));
        }

        [Fact]
        public void Serialize_with_stochasts_writes_every_stochast()
        {
            XElement root = XDocument.Parse(WTISerializer.Serialize(Samples.Model(), true)).Root;

            // The stochastic form uses a different root name from the deterministic one.
            Assert.Equal("WTIStochasticStabilityModel", root.Name.LocalName);
            string[] soilStochasts = { "CohesionStochast", "FrictionAngleStochast", "POPStochast", "RatioCuPcStochast", "StrengthIncreaseExponentStochast" };
            foreach (XElement soil in root.Descendants("Soil"))
            {
                // Sequence equality means each Soil element has exactly these five child elements,
                // in this order, for clay and sand alike.
                Assert.Equal(soilStochasts, soil.Elements().Select(e => e.Name.LocalName));
            }
            // The first CohesionStochast is clay's and carries the four values Samples set.
            XElement cohesion = root.Descendants("CohesionStochast").First();
            Assert.Equal(new[] { "Lognormal", "4.5", "0.9", "0.1" }, new[] { "DistributionType", "Mean", "Deviation", "Shift" }.Select(a => (string)cohesion.Attribute(a)));
            Assert.Equal("LognormalMuSigma", (string)root.Descendants("PreconsolidationStress").Single().Element("StressStochast").Attribute("DistributionType"));
            Assert.Equal("0.05", (string)root.Element("ModelUncertaintyParameterStochast").Attribute("Deviation"));
        }

        [Fact]
        public void SerializeResult_writes_values_waternet_slices_and_messages()
        {
            XElement root = XDocument.Parse(WTISerializer.SerializeResult(Samples.Result())).Root;

            // Result properties are written under other names: Calculated as Succeeded and
            // FactorOfSafety as SafetyFactor.
            Assert.Equal(new[] { "true", "1.23", "0.45" }, new[] { "Succeeded", "SafetyFactor", "ZValue" }.Select(a => (string)root.Attribute(a)));
            Assert.Equal(2, root.Element("Waternet").Element("WaternetLines").Elements("WaternetLine").Count());
            XElement[] slices = root.Element("MinimumSafetyCurve").Element("Slices").Elements("Slice").ToArray();
            Assert.Equal(2, slices.Length);
            // Slice 1 holds Phi 22.5, PGrens 7 and PoreOnSurface 21; the value 7.0 is expected as
            // "7", with no trailing decimal.
            Assert.Equal(new[] { "22.5", "7", "21", "3", "4" }, new[] { "FrictionAngle", "CriticalPressure", "PorePressure", "HorizontalPorePressure", "VerticalPorePressure" }.Select(a => (string)slices[1].Attribute(a)));
            // The Y of a Point2D is written as the Z attribute, so slice 0's TopRight Y of 0.25
            // appears as Z "0.25".
            Assert.Equal("0.25", (string)slices[0].Element("TopRightPoint").Attribute("Z"));
            Assert.Equal(new[] { "Info:Calculation finished", "Warning:Grid at its boundary" },
                root.Element("Messages").Elements("Message").Select(m => m.Attribute("MessageType").Value + ":" + m.Attribute("Message").Value));
        }

        [Fact]
        public void SerializeValidation_prefixes_the_subject()
        {
            XElement root = XDocument.Parse(WTISerializer.SerializeValidation(new IValidationResult[]
            {
                new ValidationResult(LogMessageType.Error, "Cohesion is negative", "Clay"),
                new ValidationResult(LogMessageType.Warning, "No uniform load", null)
            })).Root;

            XElement[] validations = root.Element("Validations").Elements("Validation").ToArray();
            // A subject that is not null goes before the text with ": ", so "Clay" and "Cohesion
            // is negative" give "Clay: Cohesion is negative"; a null subject leaves the text
            // unchanged.
            Assert.Equal(new[] { "Clay: Cohesion is negative", "No uniform load" }, validations.Select(v => (string)v.Attribute("Message")));
            Assert.Equal(new[] { "Error", "Warning" }, validations.Select(v => (string)v.Attribute("Severity")));

            // An empty input still gives the validation root with an empty Validations element.
            XElement empty = XDocument.Parse(WTISerializer.SerializeValidation(new IValidationResult[0])).Root;
            Assert.Equal("WTIStabilityModelValidation", empty.Name.LocalName);
            Assert.True(empty.Element("Validations").IsEmpty);
        }

        [Theory]
        [InlineData(ModelOptions.UpliftVan, ShearStrengthModel.Drained, DistributionType.Normal)]
        [InlineData(ModelOptions.UpliftVan2012, ShearStrengthModel.Undrained, DistributionType.Lognormal)]
        [InlineData(ModelOptions.Spencer, ShearStrengthModel.UndrainedPower, DistributionType.LognormalMuSigma)]
        public void CanSerialize_accepts_supported_options_soils_and_stochasts(ModelOptions option, ShearStrengthModel shearStrengthModel, DistributionType distributionType)
        {
            // Each case moves the model option, sand's shear strength model and sand's POP
            // stochast away from the sample; the rest of the sample is unchanged, so it must be
            // acceptable as it is.
            StabilityModel model = Samples.Model();
            model.ModelOption = option;
            model.Soils[1].ShearStrengthModel = shearStrengthModel;
            model.Soils[1].POPStochast.DistributionType = distributionType;

            Assert.True(WTISerializer.CanSerialize(model));
        }

        [Theory]
        [InlineData("model option")]
        [InlineData("soil")]
        [InlineData("soil stochast")]
        [InlineData("stress stochast")]
        [InlineData("model uncertainty stochast")]
        public void CanSerialize_refuses_one_unsupported_part(string part)
        {
            StabilityModel model = Samples.Model();
            // Each case changes one value of the sample, which the previous test accepts, so the
            // refusal comes from that value alone. Deterministic is refused for the soil, stress
            // and model uncertainty stochasts alike.
            switch (part)
            {
                case "model option": model.ModelOption = ModelOptions.Bishop; break;
                case "soil": model.Soils[1].ShearStrengthModel = ShearStrengthModel.SuTable; break;
                case "soil stochast": model.Soils[1].StrengthIncreaseExponentStochast.DistributionType = DistributionType.Deterministic; break;
                case "stress stochast": model.SoilProfile.PreconsolidationStresses[0].StressStochast.DistributionType = DistributionType.Deterministic; break;
                default: model.ModelUncertaintyParameterStochast.DistributionType = DistributionType.Deterministic; break;
            }

            Assert.False(WTISerializer.CanSerialize(model));
        }

        [Fact]
        public void Numbers_are_written_with_a_dot_under_a_decimal_comma_culture()
        {
            CultureInfo original = CultureInfo.CurrentCulture;
            // CultureInfo.InvariantCulture is read-only, so the test changes a clone to get a
            // culture whose decimal separator is a comma.
            CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            try
            {
                CultureInfo.CurrentCulture = comma;
                // The stochastic form is written so that a stochast attribute is checked alongside
                // the model and waternet attributes.
                XElement root = XDocument.Parse(WTISerializer.Serialize(Samples.Model(), true)).Root;
                Assert.Equal("0.25", (string)root.Attribute("MaximumSliceWidth"));
                Assert.Equal("9.81", (string)root.Element("Waternet").Attribute("UnitWeightWater"));
                Assert.Equal("0.9", (string)root.Descendants("CohesionStochast").First().Attribute("Deviation"));
            }
            finally
            {
                // Restoring the culture keeps it out of later tests on this thread.
                CultureInfo.CurrentCulture = original;
            }
        }

        [Fact]
        public void A_missing_phreatic_line_is_written_as_one_point_at_the_origin_and_left_on_the_waternet()
        {
            StabilityModel model = Samples.Model();
            Waternet waternet = model.GeotechnicsData.CurrentWaternet;
            // Removing Dike body as well leaves no waternet line that refers to the removed
            // phreatic line.
            waternet.PhreaticLine = null;
            waternet.WaternetLineList.RemoveAt(1);

            XElement root = XDocument.Parse(WTISerializer.Serialize(model, false)).Root;

            XElement point = root.Element("Waternet").Element("PhreaticLine").Element("Points").Elements("Point").Single();
            Assert.Equal(new[] { "0", "0" }, new[] { "X", "Z" }.Select(a => (string)point.Attribute(a)));
            // The test expects Serialize to store that line on the waternet itself, so after
            // writing the model holds a phreatic line of one point at (0, 0, 0).
            GeometryPoint origin = waternet.PhreaticLine.Points.Single();
            Assert.Equal((0.0, 0.0, 0.0), (origin.X, origin.Y, origin.Z));
        }

        [Fact]
        public void A_consolidation_value_whose_objects_carry_no_key_is_left_out()
        {
            StabilityModel model = Samples.Model();
            // One extra value consolidates a layer that is not in the profile; the other uses a
            // head line as consolidator. Both are expected to be dropped, leaving only the
            // sample's 0.8.
            model.XMLConsolidationValues.Add(new ConsolidationValue { Consolidator = model.ConsolidationLoad, Consolidated = new SoilLayer2D(), Value = 0.3 });
            model.XMLConsolidationValues.Add(new ConsolidationValue { Consolidator = model.GeotechnicsData.CurrentWaternet.HeadLineList[0], Consolidated = model.SoilProfile.Surfaces[0], Value = 0.4 });

            XElement root = XDocument.Parse(WTISerializer.Serialize(model, false)).Root;

            Assert.Equal(new[] { "0.8" }, root.Element("ConsolidationValues").Elements("ConsolidationValue").Select(v => (string)v.Attribute("Value")));
        }

        [Fact]
        public void A_waternet_line_without_a_head_line_is_left_out()
        {
            StabilityModel model = Samples.Model();
            // Has no HeadLine, so it is expected to be skipped while the two sample lines are
            // written.
            model.GeotechnicsData.CurrentWaternet.WaternetLineList.Add(new WaternetLine { Name = "Loose" });

            XElement root = XDocument.Parse(WTISerializer.Serialize(model, false)).Root;

            Assert.Equal(new[] { "Top of sand", "Dike body" }, root.Descendants("WaternetLines").Single().Elements().Select(e => (string)e.Element("WaternetLine").Attribute("Name")));
        }

        [Fact]
        public void UseTransformer_is_put_back_after_Serialize_also_when_writing_throws()
        {
            // UseTransformer is static and shared, so the test saves it and restores it in the
            // finally block whatever happens.
            bool original = TransformerManager.UseTransformer;
            try
            {
                TransformerManager.UseTransformer = true;
                WTISerializer.Serialize(Samples.Model(), false);
                // The flag is expected to hold its entry value after a normal Serialize.
                Assert.True(TransformerManager.UseTransformer);

                StabilityModel broken = Samples.Model();
                // The layer's new Soil is not among model.Soils, and writing the model is expected
                // to throw KeyNotFoundException.
                broken.SoilProfile.Surfaces[0].Soil = new Soil();
                Assert.Throws<KeyNotFoundException>(() => WTISerializer.Serialize(broken, false));
                // The flag must be back at its entry value even though Serialize threw.
                Assert.True(TransformerManager.UseTransformer);
            }
            finally
            {
                TransformerManager.UseTransformer = original;
            }
        }
    }
}
