/*
 * Turns a stability model, a calculation result or a set of validation results into XML text. Each
 * of the three public entry points builds a fresh XmlDocument, passes it to one private writer for
 * the root element, and returns the document's InnerXml. The model writer walks the model part by
 * part and calls nested writers; each creates one element, sets attributes (numbers in invariant
 * culture, booleans lowercased, enums by member name) and appends it to its parent. One
 * Dictionary<object,int> is passed down every call and gives each keyed object a 1-based number,
 * and later elements refer to earlier objects by that number, so the order of the calls is part of
 * the format. CanSerialize reports whether a model uses only the model options, distribution types
 * and shear strength models it lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Logging;
using Quarovan.Geotechnics.WaternetCreator;
using Quarovan.Geotechnics.Consolidation;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Data;
using Quarovan.Probabilistic;
using Quarovan.Mathematics;
using Quarovan.Geotechnics;
using Quarovan.Standard;
using Quarovan.AssessmentMechanism;
using Quarovan.Standard.Validation;

namespace Quarovan.Stability.IO.WTI
{
    /// <summary>
    /// This class has methods to serialize instances of the stability model and
    /// related classes to XmlDocuments or strings.
    /// </summary>
    public class WTISerializer
    {
        /// <summary>
        /// Serializes the specified stabilityModel to the string
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="includeStochasts">if set to <c>true</c> [include stochasts].</param>
        /// <returns></returns>
        public static string Serialize(StabilityModel model, bool includeStochasts)
        {
            XmlDocument doc = new XmlDocument();
            doc.CreateXmlDeclaration("1.0", "utf-8", String.Empty);
            // The root element name depends on includeStochasts, so a reader can tell from the
            // root alone whether stochast child elements will follow.
            string name = includeStochasts ? "WTIStochasticStabilityModel" : "WTIStabilityModel";

            // UseTransformer is a static switch shared by every caller, so its current value is
            // kept here before it is changed.
            bool useTransformer = TransformerManager.UseTransformer; // Temporary store
            try
            {
                // The switch stays off while the whole model is read and written. The finally
                // block puts the saved value back even when a writer throws, for example on a key
                // lookup that finds nothing.
                TransformerManager.UseTransformer = false; // Temporarily turn off
                // Each call gets a new, empty key dictionary, so numbering starts at 1 for every
                // serialized model and no keys carry over from an earlier call.
                WriteStabilityModel(doc, model, name, new Dictionary<object,int>(), includeStochasts);
            }
            finally
            {
                TransformerManager.UseTransformer = useTransformer; // Restore
            }
            
            // InnerXml returns the markup of the root element that WriteStabilityModel appended,
            // with all the children the nested writers added before this point.
            return doc.InnerXml;
        }

        /// <summary>
        /// Serializes the result.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static string SerializeResult(StabilityAssessmentCalculationResult result)
        {
            XmlDocument doc = new XmlDocument();
            doc.CreateXmlDeclaration("1.0", "utf-8", String.Empty);
            string name = "WTIStabilityModelResult";
            
            // Unlike Serialize, this path does not touch the transformer switch and creates no key
            // dictionary here. WriteStabilityResult creates its own dictionary for the waternet.
            WriteStabilityResult(doc, result, name);

             return doc.InnerXml;               
        }

        /// <summary>
        /// Serializes the validation.
        /// </summary>
        /// <param name="validationResults"></param>
        /// <returns></returns>
        public static string SerializeValidation(IValidationResult[] validationResults)
        {
            XmlDocument doc = new XmlDocument();
            doc.CreateXmlDeclaration("1.0", "utf-8", String.Empty);
            string name = "WTIStabilityModelValidation";

            // WriteValidation builds and appends the whole root element, so the document holds
            // only the validation list.
            WriteValidation(doc, validationResults, name);

            return doc.InnerXml;               
        }        

        /// <summary>
        /// Writes the stability model.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="model">The model.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        /// <param name="includeStochasts">if set to <c>true</c> [include stochasts].</param>
        private static void WriteStabilityModel(XmlDocument doc, StabilityModel model, string name, Dictionary<object,int> keys, bool includeStochasts)
        {
            // The model's scalar settings become attributes of the root. The child elements follow
            // in exactly the order of the calls below, and that order also fixes which objects
            // already have keys when later writers look them up.
            XmlElement stabilityModelElement = doc.CreateElement(name);
            // bool.ToString gives "True" or "False", and lowercasing turns this into the XML
            // spelling "true" or "false". Enum values such as SearchAlgorithm are written by their
            // member names.
            stabilityModelElement.SetAttribute("MoveGrid", model.MoveGrid.ToString().ToLower());
            // InvariantCulture keeps the decimal separator a period, so 0.25 is written as "0.25"
            // on every machine and never as "0,25".
            stabilityModelElement.SetAttribute("MaximumSliceWidth", model.MaximumSliceWidth.ToString(CultureInfo.InvariantCulture));
            stabilityModelElement.SetAttribute("SearchAlgorithm", model.SearchAlgorithm.ToString());
            stabilityModelElement.SetAttribute("ModelOption", model.ModelOption.ToString());
            stabilityModelElement.SetAttribute("OnlyMinimumSafetyCurve", model.OnlyMinimumSafetyCurve.ToString().ToLower());
            stabilityModelElement.SetAttribute("ModelUncertaintyParameter", model.ModelUncertaintyParameter.ToString(CultureInfo.InvariantCulture));

            // Soils must be keyed first. WriteSoilLayer, reached through WriteSoilProfile on the
            // next line, reads keys[surface.Soil], and the Dictionary indexer throws
            // KeyNotFoundException for a soil that has no number yet.
            WriteSoilModel(doc, stabilityModelElement, model.SoilModel, "SoilModel", keys, includeStochasts);
            // The profile writes its geometry points, curves, loops and surfaces before its
            // layers, so every reference inside the profile finds an existing key.
            WriteSoilProfile(doc, stabilityModelElement, model.SoilProfile, "SoilProfile", keys);
            // Surface line points go through WritePoint. A point object that already has a key
            // from the geometry therefore keeps that number instead of getting a new one.
            WriteSurfaceLine(doc, stabilityModelElement, model.SurfaceLine2, "SurfaceLine", keys);
            // The location is written as flat attributes and takes no part in key numbering, so it
            // gets no key dictionary.
            WriteLocation(doc, stabilityModelElement, model.Location, "Location");
            // Preconsolidation stresses read the soil profile and add new point keys. Stochast
            // children are added only when includeStochasts is set.
            WritePreconsolidationStresses(doc, stabilityModelElement, model, "PreconsolidationStresses", keys, includeStochasts);
            // Uniform loads get their keys here, ahead of WriteConsolidationValues. That writer
            // emits only the consolidation values whose two objects already have keys.
            WriteUniformLoads(doc, stabilityModelElement, model.UniformLoads, "UniformLoads", keys);

            // The model uncertainty stochast is written only in the stochastic form. The
            // deterministic ModelUncertaintyParameter attribute on the root is written in both
            // forms.
            if (includeStochasts)
            {
                WriteStochast(doc, stabilityModelElement, model.ModelUncertaintyParameterStochast, "ModelUncertaintyParameterStochast");
            }

            // This call must stay after the soil profile and uniform load writers. Consolidation
            // values that point at objects not yet keyed are dropped.
            WriteConsolidationValues(doc, stabilityModelElement, model, "ConsolidationValues", keys);
            WriteMultiplicationFactorsCPhiForUplift(doc, stabilityModelElement, model.MultiplicationFactorsCPhiForUpliftList, "MultiplicationFactorsCPhiForUplift", keys);

            // The waternet is taken from the model's current geotechnics data. The location is
            // passed in only to decide the IsGenerated attribute.
            WriteWaternet(doc, stabilityModelElement, model.GeotechnicsData.CurrentWaternet, model.Location, "Waternet", keys);

            // Spencer
            WriteSpencerSlipPlanes(doc, stabilityModelElement, model, "SpencerSlipPlanes", keys);
            // The Uplift-Van grid and the slip plane constraints are always written, whatever the
            // ModelOption is.
            WriteUpliftVanCalculationGrid(doc, stabilityModelElement, model, "UpliftVanCalculationGrid", keys);
            WriteSlipPlaneConstraints(doc, stabilityModelElement, model, "SlipPlaneConstraints", keys);

            //Optimization
            WriteGeneticAlgorithmOptions(doc, stabilityModelElement, model.GeneticAlgorithmOptions, "GeneticAlgorithmOptions", keys);
            // Both optimizer option sets are written as flat attributes with no child elements.
            WriteLevenbergMarquardtOptions(doc, stabilityModelElement, model.LevenbergMarquardtOptions, "LevenbergMarquardtOptions", keys);

            // The root is attached only after its whole subtree is built. XmlDocument accepts only
            // one document element, so a second call on the same document would throw.
            doc.AppendChild(stabilityModelElement);
        }

        /// <summary>
        /// Writes the levenberg marquardt options.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="options">The options.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteLevenbergMarquardtOptions(XmlDocument doc, XmlElement parent, LevenbergMarquardtOptions options, string name, Dictionary<object, int> keys)
        {
            // Five solver settings are written as attributes, each formatted with the invariant
            // culture. No keys are read or assigned here.
            XmlElement levenbergMarquardtOptions = doc.CreateElement(name);
            levenbergMarquardtOptions.SetAttribute("IterationCount", options.IterationCount.ToString(CultureInfo.InvariantCulture));
            levenbergMarquardtOptions.SetAttribute("Shift", options.Shift.ToString(CultureInfo.InvariantCulture));
            levenbergMarquardtOptions.SetAttribute("DriftGrant", options.DriftGrant.ToString(CultureInfo.InvariantCulture));
            levenbergMarquardtOptions.SetAttribute("ParameterCount", options.ParameterCount.ToString(CultureInfo.InvariantCulture));
            levenbergMarquardtOptions.SetAttribute("VariableCount", options.VariableCount.ToString(CultureInfo.InvariantCulture));
            parent.AppendChild(levenbergMarquardtOptions);
        }

        /// <summary>
        /// Writes the genetic algorithm options.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="options">The options.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteGeneticAlgorithmOptions(XmlDocument doc, XmlElement parent, GeneticAlgorithmOptions options, string name, Dictionary<object, int> keys)
        {
            // Twelve genetic algorithm settings, from EliteCount through Seed, become attributes
            // of a single element, in the order written.
            XmlElement geneticAlgorithmOptions = doc.CreateElement(name);
            geneticAlgorithmOptions.SetAttribute("EliteCount", options.EliteCount.ToString(CultureInfo.InvariantCulture));
            geneticAlgorithmOptions.SetAttribute("PopulationCount", options.PopulationCount.ToString(CultureInfo.InvariantCulture));
            geneticAlgorithmOptions.SetAttribute("GenerationCount", options.GenerationCount.ToString(CultureInfo.InvariantCulture));
            geneticAlgorithmOptions.SetAttribute("MutationRate", options.MutationRate.ToString(CultureInfo.InvariantCulture));
            geneticAlgorithmOptions.SetAttribute("CrossOverScatterFraction", options.CrossOverScatterFraction.ToString(CultureInfo.InvariantCulture));
            geneticAlgorithmOptions.SetAttribute("CrossOverSinglePointFraction", options.CrossOverSinglePointFraction.ToString(CultureInfo.InvariantCulture));
            geneticAlgorithmOptions.SetAttribute("CrossOverDoublePointFraction", options.CrossOverDoublePointFraction.ToString(CultureInfo.InvariantCulture));
            geneticAlgorithmOptions.SetAttribute("MutationJumpFraction", options.MutationJumpFraction.ToString(CultureInfo.InvariantCulture));
            geneticAlgorithmOptions.SetAttribute("MutationCreepFraction", options.MutationCreepFraction.ToString(CultureInfo.InvariantCulture));
            geneticAlgorithmOptions.SetAttribute("MutationInverseFraction", options.MutationInverseFraction.ToString(CultureInfo.InvariantCulture));
            geneticAlgorithmOptions.SetAttribute("MutationCreepReduction", options.MutationCreepReduction.ToString(CultureInfo.InvariantCulture));
            geneticAlgorithmOptions.SetAttribute("Seed", options.Seed.ToString(CultureInfo.InvariantCulture));
            parent.AppendChild(geneticAlgorithmOptions);
        }

        /// <summary>
        /// Writes the slip plane constraints.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="model">The model.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteSlipPlaneConstraints(XmlDocument doc, XmlElement parent, StabilityModel model, string name, Dictionary<object, int> keys)
        {
            // The first four attributes come from the constraints object. The last two, the slice
            // angle limit and the required force points, come from the model itself, so this
            // element combines settings from both sources.
            SlipplaneConstraints constraints = model.SlipPlaneConstraints;
            XmlElement spencerConstraints = doc.CreateElement(name);
            spencerConstraints.SetAttribute("SlipPlaneMinDepth", constraints.SlipPlaneMinDepth.ToString(CultureInfo.InvariantCulture));
            spencerConstraints.SetAttribute("SlipPlaneMinLength", constraints.SlipPlaneMinLength.ToString(CultureInfo.InvariantCulture));
            spencerConstraints.SetAttribute("XEntryMin", constraints.XEntryMin.ToString(CultureInfo.InvariantCulture));
            spencerConstraints.SetAttribute("XEntryMax", constraints.XEntryMax.ToString(CultureInfo.InvariantCulture));
            spencerConstraints.SetAttribute("MaxAllowedAngleBetweenSlices", model.MaxAllowedAngleBetweenSlices.ToString(CultureInfo.InvariantCulture));
            spencerConstraints.SetAttribute("RequiredForcePointsInSlices", model.RequiredForcePointsInSlices.ToString(CultureInfo.InvariantCulture));
            parent.AppendChild(spencerConstraints);
        }

        /// <summary>
        /// Writes the uplift van calculation grid.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="model">The model.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteUpliftVanCalculationGrid(XmlDocument doc, XmlElement parent, StabilityModel model, string name, 
            Dictionary<object, int> keys)
        {
            // The left and right grids share WriteCalculationGrid and differ only in their element
            // names.
            SlipPlaneUpliftVan slipPlaneUpliftVan = model.SlipPlaneUpliftVan;
            XmlElement upliftVanGridElement = doc.CreateElement(name);
            WriteCalculationGrid(doc, upliftVanGridElement, slipPlaneUpliftVan.SlipPlaneLeftGrid, "LeftGrid", keys);
            WriteCalculationGrid(doc, upliftVanGridElement, slipPlaneUpliftVan.SlipPlaneRightGrid, "RightGrid", keys);
            // The tangent line settings form a child element of the grid element, next to LeftGrid
            // and RightGrid. AutomaticAtBoundaries is a boolean and is lowercased like the others.
            XmlElement tangentLinesElement = doc.CreateElement("TangentLines");
            tangentLinesElement.SetAttribute("MaxSpacingBetweenBoundaries", slipPlaneUpliftVan.SlipCircleTangentLine.MaxSpacingBetweenBoundaries.ToString(CultureInfo.InvariantCulture));
            tangentLinesElement.SetAttribute("TangentLineZTop", slipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZTop.ToString(CultureInfo.InvariantCulture));
            tangentLinesElement.SetAttribute("TangentLineZBottom", slipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom.ToString(CultureInfo.InvariantCulture));
            tangentLinesElement.SetAttribute("TangentLineNumber", slipPlaneUpliftVan.SlipCircleTangentLine.TangentLineNumber.ToString(CultureInfo.InvariantCulture));
            tangentLinesElement.SetAttribute("AutomaticAtBoundaries", slipPlaneUpliftVan.SlipCircleTangentLine.AutomaticAtBoundaries.ToString(CultureInfo.InvariantCulture).ToLower());
            upliftVanGridElement.AppendChild(tangentLinesElement);

            // Auto and Orientation are read from model.SlipCircle, not from the Uplift-Van slip
            // plane. Only ActiveSide comes from slipPlaneUpliftVan.
            upliftVanGridElement.SetAttribute("Auto", model.SlipCircle.Auto.ToString(CultureInfo.InvariantCulture).ToLower());
            upliftVanGridElement.SetAttribute("Orientation", model.SlipCircle.Orientation.ToString());
            upliftVanGridElement.SetAttribute("ActiveSide", slipPlaneUpliftVan.ActiveSide.ToString());
            parent.AppendChild(upliftVanGridElement);
        }

        /// <summary>
        /// Writes the calculation grid.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="grid">The grid.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteCalculationGrid(XmlDocument doc, XmlElement parent, SlipCircleGrid grid, string name,
            Dictionary<object, int> keys)
        {
            // Each grid is written by value: its X and Z bounds, its point counts in each
            // direction and its interval counts. It has no key, because nothing refers to it.
            XmlElement gridElement = doc.CreateElement(name);
            gridElement.SetAttribute("GridXLeft", grid.GridXLeft.ToString(CultureInfo.InvariantCulture));
            gridElement.SetAttribute("GridXRight", grid.GridXRight.ToString(CultureInfo.InvariantCulture));
            gridElement.SetAttribute("GridZTop", grid.GridZTop.ToString(CultureInfo.InvariantCulture));
            gridElement.SetAttribute("GridZBottom", grid.GridZBottom.ToString(CultureInfo.InvariantCulture));
            gridElement.SetAttribute("GridXNumber", grid.GridXNumber.ToString(CultureInfo.InvariantCulture));
            gridElement.SetAttribute("GridZNumber", grid.GridZNumber.ToString(CultureInfo.InvariantCulture));
            gridElement.SetAttribute("ZIntervalNumber", grid.ZIntervalNumber.ToString(CultureInfo.InvariantCulture));
            gridElement.SetAttribute("XIntervalNumber", grid.XIntervalNumber.ToString(CultureInfo.InvariantCulture));
            parent.AppendChild(gridElement);
        }

        /// <summary>
        /// Writes the spencer slip planes.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="model">The model.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteSpencerSlipPlanes(XmlDocument doc, XmlElement parent, StabilityModel model, string name,
            Dictionary<object, int> keys)
        {
            // Both the UpperSlipPlane and LowerSlipPlane elements are always written, even when
            // they have no points.
            XmlElement spencerPlanesElement = doc.CreateElement(name);
            XmlElement upperSlipPlane = doc.CreateElement("UpperSlipPlane");
            // Only the first two slip planes are used: index 0 becomes the upper plane and index 1
            // the lower plane. With an empty list both elements are empty. With one plane only the
            // upper element has points. Planes after index 1 do not appear in the output.
            if (model.SlipPlanes.Count > 0)
            {
                // Its points go through WritePoint, so they take keys as well.
                foreach (var point in model.SlipPlanes[0].Points)
                {
                    WritePoint(doc, upperSlipPlane, point, "Point", keys);
                }
            }
            spencerPlanesElement.AppendChild(upperSlipPlane);

            XmlElement lowerSlipPlane = doc.CreateElement("LowerSlipPlane");
            if (model.SlipPlanes.Count > 1)
            {
                foreach (var point in model.SlipPlanes[1].Points)
                {
                    WritePoint(doc, lowerSlipPlane, point, "Point", keys);
                }
            }
            spencerPlanesElement.AppendChild(lowerSlipPlane);

            // Auto comes from AutoGenerateGeneticSpencer. SlipPlanePosition is written by its enum
            // member name.
            spencerPlanesElement.SetAttribute("Auto", model.AutoGenerateGeneticSpencer.ToString(CultureInfo.InvariantCulture).ToLower());
            spencerPlanesElement.SetAttribute("SlipPlanePosition", model.SlipPlanePosition.ToString());
            parent.AppendChild(spencerPlanesElement);
        }

        /// <summary>
        /// Writes the waternet.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="waternet">The waternet.</param>
        /// <param name="location">The stability location.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteWaternet(XmlDocument doc, XmlElement parent, Waternet waternet, Location location, string name, Dictionary<object, int> keys)
        {
            // The waternet is written as the phreatic line, then all head lines, then the waternet
            // lines that refer to a head line. Head lines come before waternet lines so their keys
            // exist when the references are written.
            XmlElement waternetElement = doc.CreateElement(name);

            // When the phreatic line is null, a new line with one point at (0, 0, 0) is assigned
            // to the waternet object itself. The caller's waternet therefore keeps this line after
            // the call, and the PhreaticLine element always holds at least one point.
            if (waternet.PhreaticLine == null)
            {
                waternet.PhreaticLine = new PhreaticLine();
                waternet.PhreaticLine.Points.Add(new GeometryPoint(0, 0, 0));
            }

            // The phreatic line goes through the same writer as head lines and waternet lines, so
            // it also receives a key.
            WriteWaternetLine(doc, waternetElement, waternet.PhreaticLine, "PhreaticLine", keys);
            XmlElement headlines = doc.CreateElement("HeadLines");
            // Every head line is keyed here, whether or not any waternet line refers to it.
            foreach (HeadLine headline in waternet.HeadLineList)
            {
                WriteWaternetLine(doc, headlines, headline, "HeadLine", keys);
            }
            waternetElement.AppendChild(headlines);
            XmlElement waternetLines = doc.CreateElement("WaternetLines");
            foreach (WaternetLine waternetLine in waternet.WaternetLineList)
            {
                // A waternet line with no head line is left out of the output entirely.
                if (waternetLine.HeadLine != null)
                {
                    // The line is wrapped in an outer WaternetLine element, and WriteWaternetLine
                    // appends another WaternetLine element inside it. The output therefore nests
                    // two elements of that name, and AssociatedHeadLine sits on the outer one.
                    XmlElement element = doc.CreateElement("WaternetLine");
                    WriteWaternetLine(doc, element, waternetLine, "WaternetLine", keys);
                    // The head line must already have a key, which it gets only if it is in
                    // HeadLineList above. Otherwise the indexer throws KeyNotFoundException.
                    element.SetAttribute("AssociatedHeadLine", keys[waternetLine.HeadLine].ToString(CultureInfo.InvariantCulture));
                    waternetLines.AppendChild(element);
                }
            }
            waternetElement.AppendChild(waternetLines);
            // ToLower changes only letters in the number text. For example, an exponent form such
            // as 1E-05 becomes 1e-05.
            waternetElement.SetAttribute("UnitWeightWater", waternet.UnitWeight.ToString(CultureInfo.InvariantCulture).ToLower());
            // IsGenerated is true only when the location's creation mode is GeneratedWithPL1.
            // Every other mode writes false.
            waternetElement.SetAttribute("IsGenerated", (location.WaternetCreationMode == WaternetCreationMode.GeneratedWithPL1).ToString(CultureInfo.InvariantCulture).ToLower());
            parent.AppendChild(waternetElement);
        }

        /// <summary>
        /// Writes the waternet line.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="waternetLine">The waternet line.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteWaternetLine(XmlDocument doc, XmlElement parent, GeometryPointString waternetLine, string name, Dictionary<object, int> keys)
        {
            // The parameter is the GeometryPointString base type, so the phreatic line, head lines
            // and waternet lines all share this writer.
            XmlElement waternetLineElement = doc.CreateElement(name);
            // keys.Count + 1 always gives the next unused number, because entries are only ever
            // added. With 7 objects already keyed, this line gets 8. An object that is already
            // present keeps the number it got first.
            if (!keys.ContainsKey(waternetLine))
            {
                keys[waternetLine] = keys.Count + 1;
            }
            waternetLineElement.SetAttribute("Key", keys[waternetLine].ToString(CultureInfo.InvariantCulture));
            // The name is written as it stands, with no formatting.
            waternetLineElement.SetAttribute("Name", waternetLine.Name);
            XmlElement points = doc.CreateElement("Points");
            // Each point goes through WritePoint, so a point shared with the geometry or another
            // line keeps a single key.
            foreach (GeometryPoint geometryPoint in waternetLine.Points)
            {
                WritePoint(doc, points, geometryPoint, "Point", keys);
            }
            waternetLineElement.AppendChild(points);
            parent.AppendChild(waternetLineElement);
        }

        /// <summary>
        /// Writes the multiplication factors c phi for uplift.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="list">The list.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteMultiplicationFactorsCPhiForUplift(XmlDocument doc, XmlElement parent,
            List<MultiplicationFactorOnCPhiForUplift> list, string name, Dictionary<object, int> keys)
        {
            // An empty list gives an empty wrapper element. Each factor in the list becomes one
            // child holding its uplift factor and multiplication factor, in list order.
            XmlElement factorsElement = doc.CreateElement(name);
            foreach (var multiplicationFactorOnCPhiForUplift in list)
            {
                XmlElement factorElement = doc.CreateElement("MultiplicationFactorsCPhiForUplift");
                factorElement.SetAttribute("UpliftFactor",
                    multiplicationFactorOnCPhiForUplift.UpliftFactor.ToString(CultureInfo.InvariantCulture));
                factorElement.SetAttribute("MultiplicationFactor", multiplicationFactorOnCPhiForUplift.MultiplicationFactor.ToString(CultureInfo.InvariantCulture));
                factorsElement.AppendChild(factorElement);
            }

            parent.AppendChild(factorsElement);
        }

        /// <summary>
        /// Writes the consolidation values.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="model">The model.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteConsolidationValues(XmlDocument doc, XmlElement parent, StabilityModel model, string name, Dictionary<object, int> keys)
        {
            // This element lists the consolidation load's key first, followed by the consolidation
            // values that can be expressed as pairs of keys.
            XmlElement consolidationValues = doc.CreateElement(name);

            // The consolidation load is keyed here, even though no other element writes its
            // contents. Its number lets the consolidation values below name it as consolidator or
            // consolidated.
            if (!keys.ContainsKey(model.ConsolidationLoad))
            {
                keys[model.ConsolidationLoad] = keys.Count + 1;
            }
            XmlElement consolidationLoadElement = doc.CreateElement("ConsolidationLoad");
            consolidationLoadElement.SetAttribute("Key", keys[model.ConsolidationLoad].ToString(CultureInfo.InvariantCulture));
            consolidationValues.AppendChild(consolidationLoadElement);

            // Each value refers to its two objects by key. It is written only when both are
            // non-null and already keyed by an earlier writer, such as the soil layers, the
            // uniform loads or the load above; other values are skipped. For example, a value from
            // an object keyed 42 onto one keyed 17 gives Consolidator="42" Consolidated="17".
            foreach (ConsolidationValue consolidationValue in model.XMLConsolidationValues)
            {
                // The null checks must come before ContainsKey, because Dictionary.ContainsKey
                // throws ArgumentNullException for a null key.
                if (consolidationValue.Consolidator != null && keys.ContainsKey(consolidationValue.Consolidator)
                    && consolidationValue.Consolidated != null && keys.ContainsKey(consolidationValue.Consolidated))
                {
                    XmlElement consolidationValueElement = doc.CreateElement("ConsolidationValue");
                    consolidationValueElement.SetAttribute(
                        "Consolidator", keys[consolidationValue.Consolidator].ToString(CultureInfo.InvariantCulture));
                    consolidationValueElement.SetAttribute(
                        "Consolidated", keys[consolidationValue.Consolidated].ToString(CultureInfo.InvariantCulture));
                    consolidationValueElement.SetAttribute(
                        "Value", consolidationValue.Value.ToString(CultureInfo.InvariantCulture));
                    consolidationValues.AppendChild(consolidationValueElement);
                }
            }

            parent.AppendChild(consolidationValues);
        }

        /// <summary>
        /// Writes the preconsolidation stresses.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="stabilityModel">The stability model.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        /// <param name="includeStochasts">if set to <c>true</c> [include stochasts].</param>
        private static void WritePreconsolidationStresses(XmlDocument doc, XmlElement parent,
            StabilityModel stabilityModel, string name, Dictionary<object, int> keys, bool includeStochasts)
        {
            // The stresses are read from the soil profile, while the model factor further down is
            // read from the model itself.
            XmlElement stressesElement = doc.CreateElement(name);
            foreach (PreConsolidationStress stress in stabilityModel.SoilProfile.PreconsolidationStresses)
            {
                XmlElement stressElement = doc.CreateElement("PreconsolidationStress");
                // A stress has no point object of its own, so one is built from its X, Y and Z.
                // WritePoint then writes only X and Z, and it numbers this point like any other
                // point.
                GeometryPoint geometryPoint = new GeometryPoint(stress.X, stress.Y, stress.Z);
                WritePoint(doc, stressElement, geometryPoint, "Point", keys);
                // The stress stochast child is written only in the stochastic form, while
                // StressValue is always written.
                if (includeStochasts)
                {
                    WriteStochast(doc, stressElement, stress.StressStochast, "StressStochast");
                }
                stressElement.SetAttribute("StressValue", stress.StressValue.ToString(CultureInfo.InvariantCulture));
                stressesElement.AppendChild(stressElement);
            }

            // The model factor is set on the wrapper element, so it is written even when the list
            // of stresses is empty.
            stressesElement.SetAttribute("PreconsolidationStressModelFactor", stabilityModel.PreconsolidationStressModelFactor.ToString(CultureInfo.InvariantCulture));
            parent.AppendChild(stressesElement);
        }

        /// <summary>
        /// Writes the uniform loads.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="list">The list.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteUniformLoads(XmlDocument doc, XmlElement parent, List<UniformLoad> list, string name, Dictionary<object,int> keys)
        {
            // Each load gets a key before its element is written. WriteConsolidationValues, which
            // runs later, relies on these keys.
            XmlElement uniformLoadsElement = doc.CreateElement(name);
            foreach (UniformLoad uniformLoad in list)
            {
                if (!keys.ContainsKey(uniformLoad))
                {
                    keys[uniformLoad] = keys.Count + 1;
                }
                XmlElement loadElement = doc.CreateElement("UniformLoad");
                loadElement.SetAttribute("Key", keys[uniformLoad].ToString(CultureInfo.InvariantCulture));
                loadElement.SetAttribute("Magnitude", uniformLoad.Magnitude.ToString(CultureInfo.InvariantCulture));
                loadElement.SetAttribute("DistributionAngle", uniformLoad.DistributionAngle.ToString(CultureInfo.InvariantCulture));
                // LoadType is written by its enum member name. XStart and XEnd give the horizontal
                // extent of the load.
                loadElement.SetAttribute("LoadType", uniformLoad.LoadType.ToString());
                loadElement.SetAttribute("XEnd", uniformLoad.XEnd.ToString(CultureInfo.InvariantCulture));
                loadElement.SetAttribute("XStart", uniformLoad.XStart.ToString(CultureInfo.InvariantCulture));
                uniformLoadsElement.AppendChild(loadElement);
            }

            parent.AppendChild(uniformLoadsElement);
        }

        /// <summary>
        /// Writes the location.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="stabilityLocation">The stability location.</param>
        /// <param name="name">The name.</param>
        private static void WriteLocation(XmlDocument doc, XmlElement parent, StabilityLocation stabilityLocation, string name)
        {
            // Every location value becomes an attribute of one element. The five boolean values
            // are lowercased and the enum is written by its member name.
            XmlElement locationElement = doc.CreateElement(name);
            locationElement.SetAttribute("DikeSoilScenario", stabilityLocation.DikeSoilScenario.ToString());
            locationElement.SetAttribute("WaterLevelRiver", stabilityLocation.WaterLevelRiver.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("WaterLevelRiverAverage", stabilityLocation.WaterLevelRiverAverage.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("WaterLevelRiverLow", stabilityLocation.WaterLevelRiverLow.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("WaterLevelPolder", stabilityLocation.WaterLevelPolder.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("DrainageConstructionPresent", stabilityLocation.DrainageConstructionPresent.ToString(CultureInfo.InvariantCulture).ToLower());
            locationElement.SetAttribute("XCoordMiddleDrainageConstruction", stabilityLocation.XCoordMiddleDrainageConstruction.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("ZCoordMiddleDrainageConstruction", stabilityLocation.ZCoordMiddleDrainageConstruction.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("MinimumLevelPhreaticLineAtDikeTopRiver", stabilityLocation.MinimumLevelPhreaticLineAtDikeTopRiver.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("MinimumLevelPhreaticLineAtDikeTopPolder", stabilityLocation.MinimumLevelPhreaticLineAtDikeTopPolder.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("UseDefaultOffsets", stabilityLocation.UseDefaultOffsets.ToString(CultureInfo.InvariantCulture).ToLower());
            locationElement.SetAttribute("PlLineOffsetBelowPointBRingtoetsWti2017", stabilityLocation.PlLineOffsetBelowPointBRingtoetsWti2017.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("PlLineOffsetBelowDikeTopAtPolder", stabilityLocation.PlLineOffsetBelowDikeTopAtPolder.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("PlLineOffsetBelowShoulderBaseInside", stabilityLocation.PlLineOffsetBelowShoulderBaseInside.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("PlLineOffsetBelowDikeToeAtPolder", stabilityLocation.PlLineOffsetBelowDikeToeAtPolder.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("HeadInPLLine2Outwards", stabilityLocation.HeadInPLLine2Outwards.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("HeadInPLLine2Inwards", stabilityLocation.HeadInPLLine2Inwards.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("HeadInPLLine3", stabilityLocation.HeadInPLLine3.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("HeadInPLLine4", stabilityLocation.HeadInPLLine4.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("AdjustPl3And4ForUplift", stabilityLocation.AdjustPl3And4ForUplift.ToString(CultureInfo.InvariantCulture).ToLower());
            locationElement.SetAttribute("PenetrationLength", stabilityLocation.PenetrationLength.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("LeakageLengthOutwardsPl3", stabilityLocation.LeakageLengthOutwardsPl3.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("LeakageLengthInwardsPl3", stabilityLocation.LeakageLengthInwardsPl3.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("LeakageLengthOutwardsPl4", stabilityLocation.LeakageLengthOutwardsPl4.ToString(CultureInfo.InvariantCulture));
            locationElement.SetAttribute("LeakageLengthInwardsPl4", stabilityLocation.LeakageLengthInwardsPl4.ToString(CultureInfo.InvariantCulture));
            parent.AppendChild(locationElement);
        }

        /// <summary>
        /// Writes the surface line.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="surfaceLine">The surface line.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteSurfaceLine(XmlDocument doc, XmlElement parent, SurfaceLine2 surfaceLine, string name, Dictionary<object,int> keys)
        {
            // Only the characteristic points of the surface line are written. Each point becomes a
            // CharacteristicPoint element with its type name and a keyed GeometryPoint child.
            XmlElement surfaceLineElement = doc.CreateElement(name);
            XmlElement characteristicPointsElement = doc.CreateElement("CharacteristicPoints");
            foreach (CharacteristicPoint point in surfaceLine.CharacteristicPoints)
            {
                XmlElement characteristicPointElement = doc.CreateElement("CharacteristicPoint");
                characteristicPointElement.SetAttribute("CharacteristicPointType", point.CharacteristicPointType.ToString());
                WritePoint(doc, characteristicPointElement, point.GeometryPoint, "GeometryPoint", keys);
                characteristicPointsElement.AppendChild(characteristicPointElement);
            }
            surfaceLineElement.AppendChild(characteristicPointsElement);
            parent.AppendChild(surfaceLineElement);
        }

        /// <summary>
        /// Writes the soil model.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="soilModel">The soil model.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        /// <param name="includeStochasts">if set to <c>true</c> [include stochasts].</param>
        private static void WriteSoilModel(XmlDocument doc, XmlElement parent, SoilModel soilModel, string name, Dictionary<object,int> keys, bool includeStochasts)
        {
            // The Soils wrapper is nested inside the soil model element, and each soil in the
            // model's list becomes one Soil child in list order.
            XmlElement soilModelElement = doc.CreateElement(name);
            XmlElement soilsElement = doc.CreateElement("Soils");
            foreach (Soil soil in soilModel.Soils)
            {
                WriteSoil(doc, soilsElement, soil, "Soil", keys, includeStochasts);
            }
            soilModelElement.AppendChild(soilsElement);
            parent.AppendChild(soilModelElement);
        }

        /// <summary>
        /// Writes the soil.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="soil">The soil.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        /// <param name="includeStochasts">if set to <c>true</c> [include stochasts].</param>
        private static void WriteSoil(XmlDocument doc, XmlElement parent, Soil soil, string name, Dictionary<object,int> keys, bool includeStochasts)
        {
            // The soil's key is the number that soil layers later use in their Soil attribute.
            XmlElement soilElement = doc.CreateElement(name);
            if (!keys.ContainsKey(soil))
            {
                keys[soil] = keys.Count + 1;
            }
            soilElement.SetAttribute("Key", keys[soil].ToString(CultureInfo.InvariantCulture));
            soilElement.SetAttribute("Name", soil.Name);
            soilElement.SetAttribute("AbovePhreaticLevel", soil.AbovePhreaticLevel.ToString(CultureInfo.InvariantCulture));
            soilElement.SetAttribute("BelowPhreaticLevel", soil.BelowPhreaticLevel.ToString(CultureInfo.InvariantCulture));
            soilElement.SetAttribute("DilatancyType", soil.DilatancyType.ToString());
            soilElement.SetAttribute("Cohesion", soil.Cohesion.ToString(CultureInfo.InvariantCulture));
            soilElement.SetAttribute("FrictionAngle", soil.FrictionAngle.ToString(CultureInfo.InvariantCulture));
            // UsePop is a boolean and is lowercased. POP, RatioCuPc, StrengthIncreaseExponent and
            // OCR are written in invariant culture whether or not they are used.
            soilElement.SetAttribute("UsePop", soil.UsePop.ToString().ToLower());
            soilElement.SetAttribute("POP", soil.POP.ToString(CultureInfo.InvariantCulture));
            soilElement.SetAttribute("RatioCuPc", soil.RatioCuPc.ToString(CultureInfo.InvariantCulture));
            soilElement.SetAttribute("StrengthIncreaseExponent", soil.StrengthIncreaseExponent.ToString(CultureInfo.InvariantCulture));
            soilElement.SetAttribute("OCR", soil.OCR.ToString(CultureInfo.InvariantCulture));
            soilElement.SetAttribute("ShearStrengthModel", soil.ShearStrengthModel.ToString());
            // In the stochastic form, five stochasts are added as child elements of the soil, one
            // for each strength parameter written above.
            if (includeStochasts)
            {
                WriteStochast(doc, soilElement, soil.CohesionStochast, "CohesionStochast");
                WriteStochast(doc, soilElement, soil.FrictionAngleStochast, "FrictionAngleStochast");
                WriteStochast(doc, soilElement, soil.POPStochast, "POPStochast");
                WriteStochast(doc, soilElement, soil.RatioCuPcStochast, "RatioCuPcStochast");
                WriteStochast(doc, soilElement, soil.StrengthIncreaseExponentStochast, "StrengthIncreaseExponentStochast");
            }
            parent.AppendChild(soilElement);
        }

        /// <summary>
        /// Writes the stochast.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="stochast">The stochast.</param>
        /// <param name="name">The name.</param>
        private static void WriteStochast(XmlDocument doc, XmlElement parent, Stochast stochast, string name)
        {
            // Four attributes are written: the distribution type name, the mean, the deviation and
            // the shift. Each member is read, so the stochast passed in must not be null.
            XmlElement stochastElement = doc.CreateElement(name);
            stochastElement.SetAttribute("DistributionType", stochast.DistributionType.ToString());
            stochastElement.SetAttribute("Mean", stochast.Mean.ToString(CultureInfo.InvariantCulture));
            stochastElement.SetAttribute("Deviation", stochast.Deviation.ToString(CultureInfo.InvariantCulture));
            stochastElement.SetAttribute("Shift", stochast.Shift.ToString(CultureInfo.InvariantCulture));

            parent.AppendChild(stochastElement);
        }

        /// <summary>
        /// Writes the soil profile.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="soilProfile">The soil profile.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteSoilProfile(XmlDocument doc, XmlElement parent, SoilProfile2D soilProfile, string name, Dictionary<object,int> keys)
        {
            // The geometry is written before the layers because each layer refers to a geometry
            // surface by key.
            XmlElement soilProfileElement = doc.CreateElement(name);
            WriteGeometry(doc, soilProfileElement, soilProfile.Geometry, "Geometry", keys);
            XmlElement soilProfileSurfacesElement = doc.CreateElement("Surfaces");
            foreach (SoilLayer2D surface in soilProfile.Surfaces)
            {
                WriteSoilLayer(doc, soilProfileSurfacesElement, surface, "Surface", keys);
            }
            soilProfileElement.AppendChild(soilProfileSurfacesElement);
            parent.AppendChild(soilProfileElement);
        }

        /// <summary>
        /// Writes the soil layer.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="surface">The surface.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteSoilLayer(XmlDocument doc, XmlElement parent, SoilLayer2D surface, string name, Dictionary<object,int> keys)
        {
            XmlElement surfaceElement = doc.CreateElement(name);
            // The layer receives its own key here, and the Key attribute is written last on the
            // element.
            if (!keys.ContainsKey(surface))
            {
                keys[surface] = keys.Count + 1;
            }
            // Soil and Surface hold reference numbers: the soil's key from WriteSoil and the
            // geometry surface's key from WriteSurface. Both already exist because
            // WriteStabilityModel writes the soils first and WriteSoilProfile writes the geometry
            // before the layers.
            surfaceElement.SetAttribute("Soil", keys[surface.Soil].ToString(CultureInfo.InvariantCulture));
            surfaceElement.SetAttribute("Surface", keys[surface.GeometrySurface].ToString(CultureInfo.InvariantCulture));
            surfaceElement.SetAttribute("IsAquifer", surface.IsAquifer.ToString().ToLower());
            surfaceElement.SetAttribute("Key", keys[surface].ToString(CultureInfo.InvariantCulture));
            parent.AppendChild(surfaceElement);
        }

        /// <summary>
        /// Writes the geometry.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="geometry">The geometry.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteGeometry(XmlDocument doc, XmlElement parent, GeometryData geometry, string name, Dictionary<object,int> keys)
        {
            // The geometry is written as points, curves, loops and surfaces, in that order. Each
            // later kind refers by key to the kind before it: a curve to its two points, a loop to
            // its curves, and a surface to its loops. Changing this order would make those lookups
            // throw.
            XmlElement geometryElement = doc.CreateElement(name);
            XmlElement pointsElement = doc.CreateElement("Points");
            foreach (GeometryPoint point in geometry.Points)
            {
                WritePoint(doc, pointsElement, point, "Point", keys);
            }
            geometryElement.AppendChild(pointsElement);
            XmlElement curvesElement = doc.CreateElement("Curves");
            foreach (GeometryCurve curve in geometry.Curves)
            {
                WriteCurve(doc, curvesElement, curve, "Curve", keys);
            }
            geometryElement.AppendChild(curvesElement);
            XmlElement loopsElement = doc.CreateElement("Loops");
            foreach (GeometryLoop loop in geometry.Loops)
            {
                WriteLoop(doc, loopsElement, loop, "Loop", keys);
            }
            geometryElement.AppendChild(loopsElement);
            XmlElement surfacesElement = doc.CreateElement("Surfaces");
            foreach (GeometrySurface surface in geometry.Surfaces)
            {
                WriteSurface(doc, surfacesElement, surface, "Surface", keys);
            }
            geometryElement.AppendChild(surfacesElement);
            // The bounds are set as attributes after the child lists are built. The element's
            // content is the same either way.
            geometryElement.SetAttribute("Left", geometry.Left.ToString(CultureInfo.InvariantCulture));
            geometryElement.SetAttribute("Right", geometry.Right.ToString(CultureInfo.InvariantCulture));
            geometryElement.SetAttribute("Bottom", geometry.Bottom.ToString(CultureInfo.InvariantCulture));
            parent.AppendChild(geometryElement);
        }

        /// <summary>
        /// Writes the surface.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="surface">The surface.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteSurface(XmlDocument doc, XmlElement parent, GeometrySurface surface, string name, Dictionary<object,int> keys)
        {
            // The surface gets its own key, which soil layers use in their Surface attribute.
            XmlElement surfaceElement = doc.CreateElement(name);
            if (!keys.ContainsKey(surface))
            {
                keys[surface] = keys.Count + 1;
            }
            surfaceElement.SetAttribute("Key", keys[surface].ToString(CultureInfo.InvariantCulture));
            // The outer loop and each inner loop are written only as key numbers, so they must
            // already have been keyed by WriteLoop.
            surfaceElement.SetAttribute("OuterLoop", keys[surface.OuterLoop].ToString(CultureInfo.InvariantCulture));
            XmlElement innerLoopsElement = doc.CreateElement("InnerLoops");
            // A surface with no inner loops still gets an empty InnerLoops element.
            foreach (GeometryLoop loop in surface.InnerLoops)
            {
                XmlElement innerLoopElement = doc.CreateElement("InnerLoop");
                innerLoopElement.SetAttribute("Loop", keys[loop].ToString(CultureInfo.InvariantCulture));
                innerLoopsElement.AppendChild(innerLoopElement);
            }
            surfaceElement.AppendChild(innerLoopsElement);
            parent.AppendChild(surfaceElement);
        }

        /// <summary>
        /// Writes the loop.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="loop">The loop.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteLoop(XmlDocument doc, XmlElement parent, GeometryLoop loop, string name, Dictionary<object,int> keys)
        {
            // Each loop gets a key, which surfaces use for their OuterLoop and InnerLoop
            // references.
            XmlElement loopElement = doc.CreateElement(name);
            if (!keys.ContainsKey(loop))
            {
                keys[loop] = keys.Count + 1;
            }
            loopElement.SetAttribute("Key", keys[loop].ToString(CultureInfo.InvariantCulture));
            XmlElement curvesElement = doc.CreateElement("Curves");
            // Each curve of the loop is written only as a key reference, in CurveList order. This
            // requires that the curves were keyed by WriteCurve first.
            foreach (GeometryCurve curve in loop.CurveList)
            {
                XmlElement curveElement = doc.CreateElement("Curve");
                curveElement.SetAttribute("Curve", keys[curve].ToString(CultureInfo.InvariantCulture));
                curvesElement.AppendChild(curveElement);
            }
            loopElement.AppendChild(curvesElement);
            parent.AppendChild(loopElement);
        }

        /// <summary>
        /// Writes the curve.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="curve">The curve.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WriteCurve(XmlDocument doc, XmlElement parent, GeometryCurve curve, string name, Dictionary<object,int> keys)
        {
            // The curve's key is written together with the keys of its head point and end point,
            // so the points must already be keyed.
            XmlElement curveElement = doc.CreateElement(name);
            if (!keys.ContainsKey(curve))
            {
                keys[curve] = keys.Count + 1;
            }
            curveElement.SetAttribute("Key", keys[curve].ToString(CultureInfo.InvariantCulture));
            curveElement.SetAttribute("HeadPoint", keys[curve.HeadPoint].ToString(CultureInfo.InvariantCulture));
            curveElement.SetAttribute("EndPoint", keys[curve.EndPoint].ToString(CultureInfo.InvariantCulture));
            parent.AppendChild(curveElement);
        }

        /// <summary>
        /// Writes the point.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="point">The point.</param>
        /// <param name="name">The name.</param>
        /// <param name="keys">The keys.</param>
        private static void WritePoint(XmlDocument doc, XmlElement parent, GeometryPoint point, string name, Dictionary<object,int> keys)
        {
            // Every keyed point writer in this class goes through this method. A point object
            // reached from the geometry, a slip plane, a waternet line or the surface line
            // therefore keeps one number across the whole document.
            XmlElement pointElement = doc.CreateElement(name);
            if (!keys.ContainsKey(point))
            {
                keys[point] = keys.Count + 1;
            }
            pointElement.SetAttribute("Key", keys[point].ToString(CultureInfo.InvariantCulture));
            // Only X and Z are written; the point's Y coordinate is not part of the output.
            pointElement.SetAttribute("X", point.X.ToString(CultureInfo.InvariantCulture));
            pointElement.SetAttribute("Z", point.Z.ToString(CultureInfo.InvariantCulture));
            parent.AppendChild(pointElement);
        }

        /// <summary>
        /// Write a Point2D
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="point">The point.</param>
        /// <param name="name">The name.</param>
        private static void WritePoint2D(XmlDocument doc, XmlElement parent, Point2D point, string name)
        {
            // Result points are written by value and get no key. Point2D.Y is written under the
            // attribute name Z, which matches the X/Z layout that WritePoint uses.
            XmlElement pointElement = doc.CreateElement(name);
            pointElement.SetAttribute("X", point.X.ToString(CultureInfo.InvariantCulture));
            pointElement.SetAttribute("Z", point.Y.ToString(CultureInfo.InvariantCulture));
            parent.AppendChild(pointElement);
        }

        /// <summary>
        /// Writes the stability result.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="result">The result.</param>
        /// <param name="name">The name.</param>
        private static void WriteStabilityResult(XmlDocument doc, StabilityAssessmentCalculationResult result, string name)
        {
            XmlElement stabilityModelResult = doc.CreateElement(name);
            // Calculated is written as Succeeded and FactorOfSafety as SafetyFactor, so the
            // attribute names differ from the property names.
            stabilityModelResult.SetAttribute("Succeeded", result.Calculated.ToString().ToLower());
            stabilityModelResult.SetAttribute("SafetyFactor", result.FactorOfSafety.ToString(CultureInfo.InvariantCulture));
            stabilityModelResult.SetAttribute("ZValue", result.ZValue.ToString(CultureInfo.InvariantCulture));
            // A fresh key dictionary is passed here, so waternet keys in a result start at 1 and
            // are unrelated to the keys in a serialized model.
            WriteWaternet(doc, stabilityModelResult, result.Waternet, result.Location, "Waternet", new Dictionary<object, int>());
            // The result's curve is written under the name MinimumSafetyCurve.
            WriteSlidingCurve(doc, stabilityModelResult, result.Curve, "MinimumSafetyCurve");
            WriteMessages(doc, stabilityModelResult, result.Messages, "Messages");
            doc.AppendChild(stabilityModelResult);
        }

        /// <summary>
        /// Writes the sliding curve 2 D.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="slidingCurve">The sliding curve.</param>
        /// <param name="name">The name.</param>
        private static void WriteSlidingCurve(XmlDocument doc, XmlElement parent, SlidingCurve slidingCurve, string name)
        {
            XmlElement minSafetyCurveElem = doc.CreateElement(name);

            XmlElement slicesElem = doc.CreateElement("Slices");
            // With no slices, the Slices element is still appended, empty, so a reader always
            // finds it.
            if (slidingCurve.Slices.Count > 0)
            {
                foreach (Slice slice in slidingCurve.Slices)
                {
                    XmlElement sliceElem = doc.CreateElement("Slice");
                    // Each slice's four corners become separate child points, written by value
                    // without keys.
                    WritePoint2D(doc, sliceElem, slice.TopLeft, "TopLeftPoint");
                    WritePoint2D(doc, sliceElem, slice.TopRight, "TopRightPoint");
                    WritePoint2D(doc, sliceElem, slice.BottomLeft, "BottomLeftPoint");
                    WritePoint2D(doc, sliceElem, slice.BottomRight, "BottomRightPoint");
                    sliceElem.SetAttribute("Cohesion", slice.Cohesion.ToString(CultureInfo.InvariantCulture));
                    // Some attributes are renamed on output: Phi is written as FrictionAngle and
                    // PGrens as CriticalPressure.
                    sliceElem.SetAttribute("FrictionAngle", slice.Phi.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("CriticalPressure", slice.PGrens.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("OCR", slice.OCR.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("POP", slice.POP.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("DegreeofConsolidationPorePressure", slice.DegreeofConsolidationPorePressure.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("PorePressureDueToDegreeOfConsolidationLoad", slice.PorePressureDueToDegreeOfConsolidationLoad.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("Dilatancy", slice.Dilatancy.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("ExternalLoad", slice.ExternalLoad.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("HydrostaticPorePressure", slice.HydrostaticPorePressure.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("LeftForce", slice.LeftForce.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("LeftForceAngle", slice.LeftForceAngle.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("LeftForceY", slice.LeftForceY.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("RightForce", slice.RightForce.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("RightForceAngle", slice.RightForceAngle.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("RightForceY", slice.RightForceY.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("LoadStress", slice.LoadStress.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("NormalStress", slice.NormalStress.ToString(CultureInfo.InvariantCulture));
                    // PoreOnSurface, HPoreOnSurface and VPoreOnSurface are written as
                    // PorePressure, HorizontalPorePressure and VerticalPorePressure.
                    sliceElem.SetAttribute("PorePressure", slice.PoreOnSurface.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("HorizontalPorePressure", slice.HPoreOnSurface.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("VerticalPorePressure", slice.VPoreOnSurface.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("PiezometricPorePressure", slice.PiezometricPorePressure.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("EffectiveStress", slice.EffectiveStress.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("ExcessPorePressure", slice.ExcessPorePressure.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("ShearStress", slice.ShearStress.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("SoilStress", slice.SoilStress.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("TotalPorePressure", slice.TotalPorePressure.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("TotalStress", slice.TotalStress.ToString(CultureInfo.InvariantCulture));
                    sliceElem.SetAttribute("Weight", slice.Weight.ToString(CultureInfo.InvariantCulture));
                    slicesElem.AppendChild(sliceElem);
                }

            }

            minSafetyCurveElem.AppendChild(slicesElem);
            parent.AppendChild(minSafetyCurveElem);
        }

        /// <summary>
        /// Writes the messages.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="messages">The messages.</param>
        /// <param name="name">The name.</param>
        private static void WriteMessages(XmlDocument doc, XmlElement parent, List<LogMessage> messages, string name)
        {
            // Each log message becomes one Message element holding its type name and its text. An
            // empty list gives an empty Messages element.
            XmlElement messagesElem = doc.CreateElement(name);

            foreach (var message in messages)
            {
                XmlElement messageElem = doc.CreateElement("Message");

                messageElem.SetAttribute("MessageType", message.MessageType.ToString());
                messageElem.SetAttribute("Message", message.Message);

                messagesElem.AppendChild(messageElem);
            }
            parent.AppendChild(messagesElem);
        }

        /// <summary>
        /// Writes the validation.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="validationResults">The validation results.</param>
        /// <param name="name">The name.</param>
        private static void WriteValidation(XmlDocument doc, IValidationResult[] validationResults, string name)
        {
            XmlElement validationElem = doc.CreateElement(name);
            // Each result is written as a Validation element inside a Validations wrapper, which
            // is itself the only child of the root.
            XmlElement parent = doc.CreateElement("Validations");

            foreach (var validationResult in validationResults)
            {
                XmlElement validationResultElement = doc.CreateElement("Validation");
                validationResultElement.SetAttribute("Severity", validationResult.MessageType.ToString());
                string message = validationResult.Text;
                // A subject, when present, is put in front of the text. For example, subject
                // "Clay" and text "Cohesion is negative" give the message "Clay: Cohesion is
                // negative".
                if (validationResult.Subject != null)
                {
                    message = validationResult.Subject + ": " + message;    
                }
                validationResultElement.SetAttribute("Message", message);
                parent.AppendChild(validationResultElement);
            }

            validationElem.AppendChild(parent);
            // The root is appended only after all results have been added, and it becomes the
            // document's only element.
            doc.AppendChild(validationElem);
        }

        /// <summary>
        /// Determines whether this instance can serialize the specified stabiltiy model.
        /// </summary>
        /// <param name="stabilityModel"></param>
        /// <returns>
        /// 	<c>true</c> if this instance can serialize the specified stabiltiy model; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanSerialize(StabilityModel stabilityModel)
        {
            // The result starts as true only for UpliftVan, UpliftVan2012 and Spencer. For any
            // other option it is false, and the loops below cannot change it back to true.
            bool result = stabilityModel.ModelOption == ModelOptions.UpliftVan ||
                stabilityModel.ModelOption == ModelOptions.UpliftVan2012 ||
                stabilityModel.ModelOption == ModelOptions.Spencer;

            // The &= operator keeps a false once it is set: one stochast with a distribution type
            // other than Normal, Lognormal or LognormalMuSigma makes the whole answer false. The
            // loop still runs to the end.
            foreach (var stochast in stabilityModel.Stochasts)
            {
                result &= (stochast.DistributionType == DistributionType.Normal
                    || stochast.DistributionType == DistributionType.Lognormal
                    || stochast.DistributionType == DistributionType.LognormalMuSigma);
            }

            // Soils are checked the same way. For example, a Spencer model with one lognormal
            // stochast and one drained soil gives true, and adding a soil with any other shear
            // strength model gives false. With no stochasts and no soils, the answer depends on
            // the model option alone.
            foreach (Soil soil in stabilityModel.Soils)
            {
                result &= (soil.ShearStrengthModel == ShearStrengthModel.Undrained ||
                    soil.ShearStrengthModel == ShearStrengthModel.UndrainedPower ||
                    soil.ShearStrengthModel == ShearStrengthModel.Drained);
            }

            return result;
        }
    }
}
