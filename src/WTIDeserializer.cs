/*
 * Reads WTI stability XML into a StabilityModel or a StabilityAssessmentCalculationResult. Each
 * public entry point loads the text with external resolution switched off, attaches schemas
 * embedded in the assembly, validates, and lets ValidationEventHandler throw on the first
 * validation event. It then finds the root element by name and walks it through a tree of Read
 * methods that copy attributes into the target, parsing numbers with the invariant culture. One
 * Dictionary<int, object> is passed down the tree and maps each Key attribute to the object built
 * for it, so an element can refer to an earlier one by number. This makes the read order binding:
 * an element can only name a key that was already registered. Some target collections are cleared
 * before filling and others are appended to.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;

using Quarovan.AssessmentMechanism;

using Quarovan.Geometry;

using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Consolidation;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.WaternetCreator;

using Quarovan.Mathematics;

using Quarovan.Probabilistic;

using Quarovan.Standard.Data;
using Quarovan.Standard.Logging;

namespace Quarovan.Stability.IO.WTI {
    public class WTIDeserializer {

        /// <summary>
        /// Builds a new model from a whole WTI model document. When includeStochasts is true, the
        /// root must be WTIStochasticStabilityModel and the stochast elements are read as well;
        /// otherwise the root must be WTIStabilityModel. Any schema, validation or parse error
        /// throws, and in that case no model is returned.
        /// </summary>
        public static StabilityModel Deserialize(string xml, bool includeStochasts) {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities, so the document
            // is read only from the given string.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(xml);
            xmlDocument.Schemas.Add(GetSchema("Quarovan.Stability.IO.WTI.WTIGeometry.xsd", false));
            xmlDocument.Schemas.Add(GetSchema("Quarovan.Stability.IO.WTI.WTIWaternetDefinition.xsd", false));
            xmlDocument.Schemas.Add(GetSchema("Quarovan.Stability.IO.WTI.WTIWaternet.xsd", false));
            xmlDocument.Schemas.Add(GetSchema("Quarovan.Stability.IO.WTI.WTISoilModel.xsd", false));
            // The stochastic schema is added on top of the deterministic model schema, so that
            // both sets of definitions are available while the stochastic root is validated.
            if (includeStochasts) {
                xmlDocument.Schemas.Add(GetSchema("Quarovan.Stability.IO.WTI.WTIStabilityModel.xsd", false));
                xmlDocument.Schemas.Add(GetSchema("Quarovan.Stability.IO.WTI.WTIStochasticStabilityModel.xsd", true));
            }
            else {
                xmlDocument.Schemas.Add(GetSchema("Quarovan.Stability.IO.WTI.WTIStabilityModel.xsd", true));
            }
            // Validates the loaded tree against every schema added above. The handler throws on
            // any event, warnings included, so reading starts only for a document that raised no
            // event at all.
            xmlDocument.Validate(ValidationEventHandler);
            // The root must carry exactly this name. If it does not, GetElement returns null and
            // ReadStabilityModel fails on its first GetAttribute with a NullReferenceException.
            string elementName = includeStochasts ? "WTIStochasticStabilityModel" : "WTIStabilityModel";

            StabilityModel model = new StabilityModel();
            // The calculation model is always fixed here and is never read from the document.
            model.CalculationModel = CalculationModel.NormStabilityAssessment;
            // One key map serves the whole model, so a key must be unique across soils, points,
            // curves, loops, surfaces, layers, uniform loads, waternet lines and the consolidation
            // load.
            ReadStabilityModel(GetElement(xmlDocument, elementName), model, new Dictionary<int, object>(), includeStochasts);
            return model;
        }

        /// <summary>
        /// Builds a calculation result from a WTIStabilityModelResult document. Only the waternet
        /// and result schemas are attached, and the keys inside this document are resolved
        /// separately from those of any model document.
        /// </summary>
        public static StabilityAssessmentCalculationResult DeserializeResult(string xml) {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(xml);
            xmlDocument.Schemas.Add(GetSchema("Quarovan.Stability.IO.WTI.WTIWaternet.xsd", false));
            xmlDocument.Schemas.Add(GetSchema("Quarovan.Stability.IO.WTI.WTIStabilityModelResult.xsd", true));
            xmlDocument.Validate(ValidationEventHandler);
            string elementName = "WTIStabilityModelResult";

            StabilityAssessmentCalculationResult result = new StabilityAssessmentCalculationResult();
            // As in Deserialize, a wrong root name yields null here, and reading then fails on the
            // first attribute access.
            ReadStabilityModelResult(GetElement(xmlDocument, elementName), result);
            return result;
        }

        /// <summary>
        /// Reads one XSD from the assembly's manifest resources by its full resource name, and the
        /// using declaration disposes the stream when the method returns. When validate is true,
        /// problems in the schema text itself are routed to ValidationEventHandler, which throws.
        /// </summary>
        private static XmlSchema GetSchema(string path, bool validate) {
            using Stream schemaStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(path);
            if (validate) {
                return XmlSchema.Read(schemaStream, ValidationEventHandler);
            }
            else {
                return XmlSchema.Read(schemaStream, null);
            }
        }

        /// <summary>
        /// Shared by schema reading and document validation. Because it throws on every event
        /// whatever its severity, processing stops at the first warning or error, and the event's
        /// message is carried over into the exception.
        /// </summary>
        private static void ValidationEventHandler(object sender, ValidationEventArgs e) {
            throw new XmlSchemaValidationException(e.Message);
        }

        /// <summary>
        /// Searches only the direct children of parent and returns the first element whose
        /// qualified Name matches exactly, or null when there is none. Text, comment and
        /// declaration nodes are skipped. On a document, this finds the root element.
        /// </summary>
        private static XmlElement GetElement(XmlNode parent, string name) {
            foreach (object o in parent.ChildNodes) {
                XmlElement element = o as XmlElement;
                if ((element != null) && (element.Name == name)) {
                    return element;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns every direct child element with the given Name, in document order, and an empty
        /// list when none match. Parent must not be null, because its ChildNodes are read directly,
        /// so a missing section element throws here and is not treated as empty.
        /// </summary>
        private static IEnumerable<XmlElement> GetElements(XmlElement parent, string name) {
            List<XmlElement> elements = new List<XmlElement>();
            foreach (XmlNode node in parent.ChildNodes) {
                XmlElement child = node as XmlElement;
                if ((child != null) && (child.Name == name)) {
                    elements.Add(child);
                }
            }
            return elements;
        }

        /// <summary>
        /// Reads every section of a model element in a fixed order. GetAttribute returns an empty
        /// string for an absent attribute, and that makes the matching Parse call throw a
        /// FormatException, so every attribute read here is in effect required. bool.Parse accepts
        /// only "true" or "false" in any letter case, so the XSD forms "1" and "0" fail. Enum.Parse
        /// matches member names case-sensitively.
        /// </summary>
        private static void ReadStabilityModel(XmlElement element, StabilityModel model, Dictionary<int, object> keys, bool includeStochasts) {
            model.MoveGrid = bool.Parse(element.GetAttribute("MoveGrid"));
            // The default NumberStyles for double.Parse allows thousands separators, and the
            // invariant culture uses "," for them, so "1,5" parses as 15 and not as 1.5. Every
            // double read in this class behaves this way.
            model.MaximumSliceWidth = double.Parse(element.GetAttribute("MaximumSliceWidth"), CultureInfo.InvariantCulture);
            model.SearchAlgorithm = (SearchAlgorithm)(System.Enum.Parse(typeof(SearchAlgorithm), element.GetAttribute("SearchAlgorithm")));
            model.ModelOption = (ModelOptions)(System.Enum.Parse(typeof(ModelOptions), element.GetAttribute("ModelOption")));
            model.OnlyMinimumSafetyCurve = bool.Parse(element.GetAttribute("OnlyMinimumSafetyCurve"));
            model.ModelUncertaintyParameter = double.Parse(element.GetAttribute("ModelUncertaintyParameter"), CultureInfo.InvariantCulture);

            //Soils
            ReadSoilModel(GetElement(element, "SoilModel"), model.SoilModel, keys, includeStochasts);

            //Ondergrondschematisatie
            ReadSoilProfile(GetElement(element, "SoilProfile"), model.SoilProfile, keys);

            //Maaiveldlijn
            ReadSurfaceLine(GetElement(element, "SurfaceLine"), model.SurfaceLine2, keys);

            //Dijklocatie
            ReadLocation(GetElement(element, "Location"), model.Location);

            //Preconsolidatiespanningen
            ReadPreconsolidationStresses(GetElement(element, "PreconsolidationStresses"), model, keys, includeStochasts);

            //UniformeBelastingen
            ReadUniformLoads(GetElement(element, "UniformLoads"), model.UniformLoads, keys);

            //ModelUnzekerheidsStochast
            if (includeStochasts) {
                // Only reached for the stochastic root, where the schema provides this element.
                ReadStochast(GetElement(element, "ModelUncertaintyParameterStochast"), model.ModelUncertaintyParameterStochast);
            }

            //Consolidatieparameters
            ReadConsolidationValues(GetElement(element, "ConsolidationValues"), model, keys);

            //MultipliceerFactoren
            ReadMultiplicationFactorsCPhiForUplift(GetElement(element, "MultiplicationFactorsCPhiForUplift"), model.MultiplicationFactorsCPhiForUpliftList, keys);

            //Waternet
            ReadWaternet(GetElement(element, "Waternet"), model.GeotechnicsData.CurrentWaternet, model.Location, keys);

            //SpencerGlijvlaken
            ReadSpencerSlipPlanes(GetElement(element, "SpencerSlipPlanes"), model, keys);

            //Opbarstberekening
            ReadUpliftVanCalculationGrid(GetElement(element, "UpliftVanCalculationGrid"), model, keys);

            //Glijvlakrestricties
            ReadSlipPlaneConstraints(GetElement(element, "SlipPlaneConstraints"), model, keys);

            //GeneticAlgorithmOptions
            ReadGeneticAlgorithmOptions(GetElement(element, "GeneticAlgorithmOptions"), model.GeneticAlgorithmOptions, keys);

            //LevenbergMarquardtOptions
            ReadLevenbergMarquardtOptions(GetElement(element, "LevenbergMarquardtOptions"), model.LevenbergMarquardtOptions, keys);
        }

        /// <summary>
        /// Copies the five Levenberg-Marquardt settings into the existing options object. Integers
        /// are parsed with the default integer style, so they allow a sign but no separators or
        /// decimals.
        /// </summary>
        private static void ReadLevenbergMarquardtOptions(XmlElement element, LevenbergMarquardtOptions options, Dictionary<int, object> keys) {
            options.IterationCount = int.Parse(element.GetAttribute("IterationCount"), CultureInfo.InvariantCulture);
            options.Shift = double.Parse(element.GetAttribute("Shift"), CultureInfo.InvariantCulture);
            options.DriftGrant = double.Parse(element.GetAttribute("DriftGrant"), CultureInfo.InvariantCulture);
            options.ParameterCount = int.Parse(element.GetAttribute("ParameterCount"), CultureInfo.InvariantCulture);
            options.VariableCount = int.Parse(element.GetAttribute("VariableCount"), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Copies the genetic algorithm settings into the existing options object, one attribute
        /// per property. Nothing here checks whether the fractions add up or fall within a range,
        /// so values are taken exactly as they are written.
        /// </summary>
        private static void ReadGeneticAlgorithmOptions(XmlElement element, GeneticAlgorithmOptions options, Dictionary<int, object> keys) {
            options.EliteCount = int.Parse(element.GetAttribute("EliteCount"), CultureInfo.InvariantCulture);
            options.PopulationCount = int.Parse(element.GetAttribute("PopulationCount"), CultureInfo.InvariantCulture);
            options.GenerationCount = int.Parse(element.GetAttribute("GenerationCount"), CultureInfo.InvariantCulture);
            options.MutationRate = double.Parse(element.GetAttribute("MutationRate"), CultureInfo.InvariantCulture);
            options.CrossOverScatterFraction = double.Parse(element.GetAttribute("CrossOverScatterFraction"), CultureInfo.InvariantCulture);
            options.CrossOverSinglePointFraction = double.Parse(element.GetAttribute("CrossOverSinglePointFraction"), CultureInfo.InvariantCulture);
            options.CrossOverDoublePointFraction = double.Parse(element.GetAttribute("CrossOverDoublePointFraction"), CultureInfo.InvariantCulture);
            options.MutationJumpFraction = double.Parse(element.GetAttribute("MutationJumpFraction"), CultureInfo.InvariantCulture);
            options.MutationCreepFraction = double.Parse(element.GetAttribute("MutationCreepFraction"), CultureInfo.InvariantCulture);
            options.MutationInverseFraction = double.Parse(element.GetAttribute("MutationInverseFraction"), CultureInfo.InvariantCulture);
            options.MutationCreepReduction = double.Parse(element.GetAttribute("MutationCreepReduction"), CultureInfo.InvariantCulture);
            options.Seed = int.Parse(element.GetAttribute("Seed"), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits one element between two targets. The depth, length and entry range go to
        /// model.SlipPlaneConstraints, while the slice angle and force point settings are set
        /// directly on the model.
        /// </summary>
        private static void ReadSlipPlaneConstraints(XmlElement element, StabilityModel model, Dictionary<int, object> keys) {
            SlipplaneConstraints constraints = model.SlipPlaneConstraints;
            constraints.SlipPlaneMinDepth = double.Parse(element.GetAttribute("SlipPlaneMinDepth"), CultureInfo.InvariantCulture );
            constraints.SlipPlaneMinLength = double.Parse(element.GetAttribute("SlipPlaneMinLength"), CultureInfo.InvariantCulture );
            constraints.XEntryMin = double.Parse(element.GetAttribute("XEntryMin"), CultureInfo.InvariantCulture );
            constraints.XEntryMax = double.Parse(element.GetAttribute("XEntryMax"), CultureInfo.InvariantCulture );
            model.MaxAllowedAngleBetweenSlices = double.Parse(element.GetAttribute("MaxAllowedAngleBetweenSlices"), CultureInfo.InvariantCulture );
            model.RequiredForcePointsInSlices = double.Parse(element.GetAttribute("RequiredForcePointsInSlices"), CultureInfo.InvariantCulture );
        }

        /// <summary>
        /// Fills the left and right grids, then the tangent lines, of the existing
        /// SlipPlaneUpliftVan. The LeftGrid, RightGrid and TangentLines children must all exist,
        /// because each is dereferenced without a null check.
        /// </summary>
        private static void ReadUpliftVanCalculationGrid(XmlElement element, StabilityModel model, Dictionary<int, object> keys) {
            SlipPlaneUpliftVan slipPlaneUplift = model.SlipPlaneUpliftVan;
            ReadCalculationGrid(GetElement(element, "LeftGrid"), slipPlaneUplift.SlipPlaneLeftGrid, keys);
            ReadCalculationGrid(GetElement(element, "RightGrid"), slipPlaneUplift.SlipPlaneRightGrid, keys);

            //TangentLines
            XmlElement tangentLinesElement = GetElement(element, "TangentLines");
            slipPlaneUplift.SlipCircleTangentLine.MaxSpacingBetweenBoundaries = double.Parse(tangentLinesElement.GetAttribute("MaxSpacingBetweenBoundaries"), CultureInfo.InvariantCulture );
            slipPlaneUplift.SlipCircleTangentLine.TangentLineZTop = double.Parse(tangentLinesElement.GetAttribute("TangentLineZTop"), CultureInfo.InvariantCulture );
            slipPlaneUplift.SlipCircleTangentLine.TangentLineZBottom = double.Parse(tangentLinesElement.GetAttribute("TangentLineZBottom"), CultureInfo.InvariantCulture );
            slipPlaneUplift.SlipCircleTangentLine.TangentLineNumber = int.Parse(tangentLinesElement.GetAttribute("TangentLineNumber"), CultureInfo.InvariantCulture );
            slipPlaneUplift.SlipCircleTangentLine.AutomaticAtBoundaries = bool.Parse(tangentLinesElement.GetAttribute("AutomaticAtBoundaries"));

            // Auto and Orientation are attributes of the grid element, but they are stored on
            // model.SlipCircle and not on the uplift-Van object.
            model.SlipCircle.Auto = bool.Parse(element.GetAttribute("Auto"));
            model.SlipCircle.Orientation = (GridOrientation)(System.Enum.Parse(typeof(GridOrientation), element.GetAttribute("Orientation")));
            slipPlaneUplift.ActiveSide = (ActiveSideType)(System.Enum.Parse(typeof(ActiveSideType), element.GetAttribute("ActiveSide")));
        }

        /// <summary>
        /// Copies grid bounds and counts into an existing SlipCircleGrid. Nothing checks that left
        /// is less than right or that top is above bottom.
        /// </summary>
        private static void ReadCalculationGrid(XmlElement element, SlipCircleGrid grid, Dictionary<int, object> keys) {
            grid.GridXLeft = double.Parse(element.GetAttribute("GridXLeft"), CultureInfo.InvariantCulture );
            grid.GridXRight = double.Parse(element.GetAttribute("GridXRight"), CultureInfo.InvariantCulture );
            grid.GridZTop = double.Parse(element.GetAttribute("GridZTop"), CultureInfo.InvariantCulture );
            grid.GridZBottom = double.Parse(element.GetAttribute("GridZBottom"), CultureInfo.InvariantCulture );
            grid.GridXNumber = int.Parse(element.GetAttribute("GridXNumber"), CultureInfo.InvariantCulture );
            grid.GridZNumber = int.Parse(element.GetAttribute("GridZNumber"), CultureInfo.InvariantCulture );
            grid.ZIntervalNumber = int.Parse(element.GetAttribute("ZIntervalNumber"), CultureInfo.InvariantCulture );
            grid.XIntervalNumber = int.Parse(element.GetAttribute("XIntervalNumber"), CultureInfo.InvariantCulture );
        }

        private static void ReadSpencerSlipPlanes(XmlElement element, StabilityModel model, Dictionary<int, object> keys) {
            // Upper points fill entry 0 and lower points fill entry 1. Entry 0 is created when
            // the upper plane has a point; the lower plane adds entries until there are two, so an
            // empty upper plane reads as an empty entry 0. With no points at all, the list stays
            // empty.
            model.SlipPlanes.Clear();
            XmlElement upperSlipPlaneElement = GetElement(element, "UpperSlipPlane");
            foreach (XmlElement pointElement in GetElements(upperSlipPlaneElement, "Point")) {
                if (model.SlipPlanes.Count < 1) {
                    model.SlipPlanes.Add(new SlipPlane());
                }
                // ReadPoint registers the point under its key, so a slip plane point whose key
                // appeared earlier in the document reuses that earlier object.
                model.SlipPlanes[0].Points.Add(ReadPoint(pointElement, keys));
            }

            XmlElement lowerSlipPlaneElement = GetElement(element, "LowerSlipPlane");
            foreach (XmlElement pointElement in GetElements(lowerSlipPlaneElement, "Point")) {
                // A while loop and not an if, because entry 0 does not exist yet when the upper
                // plane had no points, and two entries must then be added before index 1 is valid.
                while (model.SlipPlanes.Count < 2) {
                    model.SlipPlanes.Add(new SlipPlane());
                }
                model.SlipPlanes[1].Points.Add(ReadPoint(pointElement, keys));
            }
            // Read after the points, so the list of slip planes is already built whatever this
            // flag says.
            model.AutoGenerateGeneticSpencer = bool.Parse(element.GetAttribute("Auto"));
            model.SlipPlanePosition = (SlipPlanePosition)(System.Enum.Parse(typeof(SlipPlanePosition), element.GetAttribute("SlipPlanePosition")));
        }

        /// <summary>
        /// Used for both the model and the result. A PhreaticLine is created only when the waternet
        /// has none; an existing one is reused, and the points read are added after its current
        /// points. Head lines and waternet lines are appended to their lists without clearing them
        /// first.
        /// </summary>
        private static void ReadWaternet(XmlElement element, Waternet waternet, Location location, Dictionary<int, object> keys) {
            if (waternet.PhreaticLine == null) {
                waternet.PhreaticLine = new PhreaticLine();
            }
            ReadWaternetLine(GetElement(element, "PhreaticLine"), waternet.PhreaticLine, keys);

            XmlElement headLinesElement = GetElement(element, "HeadLines");
            // Head lines are read before the waternet lines, because each waternet line names its
            // head line by key.
            foreach (XmlElement headLineElement in GetElements(headLinesElement, "HeadLine")) {
                HeadLine headLine = new HeadLine();
                ReadWaternetLine(headLineElement, headLine, keys);
                waternet.HeadLineList.Add(headLine);
            }
            XmlElement waternetLinesElement = GetElement(element, "WaternetLines");
            foreach (XmlElement waternetLineElement in GetElements(waternetLinesElement, "WaternetLine")) {
                WaternetLine waternetLine = new WaternetLine();
                // The line's own data sits in a nested WaternetLine element inside the outer
                // WaternetLine element, while AssociatedHeadLine is an attribute of the outer one.
                ReadWaternetLine(GetElement(waternetLineElement, "WaternetLine"), waternetLine, keys);
                // The key may point to any GeometryPointString already registered, which includes
                // the phreatic line as well as head lines. An unknown key throws a
                // KeyNotFoundException, and a key that belongs to another kind of object throws an
                // InvalidCastException.
                waternetLine.HeadLine = (GeometryPointString)(keys[System.Convert.ToInt32(waternetLineElement.GetAttribute("AssociatedHeadLine"), CultureInfo.InvariantCulture )]);
                waternet.WaternetLineList.Add(waternetLine);
            }
            waternet.UnitWeight = double.Parse(element.GetAttribute("UnitWeightWater"), CultureInfo.InvariantCulture );
            waternet.IsGenerated = bool.Parse(element.GetAttribute("IsGenerated"));
            // The creation mode on the location follows the flag: true gives GeneratedWithPL1 and
            // false gives UserDefined.
            location.WaternetCreationMode = waternet.IsGenerated ? WaternetCreationMode.GeneratedWithPL1 : WaternetCreationMode.UserDefined;
        }

        /// <summary>
        /// Registers the line under its key before its points are read, using the dictionary
        /// indexer, so a key already in the map is silently overwritten and not rejected. Points
        /// are appended to whatever the line already holds.
        /// </summary>
        private static void ReadWaternetLine(XmlElement element, GeometryPointString waternetLine, Dictionary<int, object> keys) {
            keys[int.Parse(element.GetAttribute("Key"), CultureInfo.InvariantCulture )] = waternetLine;
            waternetLine.Name = element.GetAttribute("Name");
            XmlElement pointsElement = GetElement(element, "Points");
            foreach (XmlElement childElement in GetElements(pointsElement, "Point")) {
                waternetLine.Points.Add(ReadPoint(childElement, keys));
            }
        }

        /// <summary>
        /// Clears the list and rebuilds it in document order. Each child element has the same name
        /// as its parent, MultiplicationFactorsCPhiForUplift.
        /// </summary>
        private static void ReadMultiplicationFactorsCPhiForUplift(XmlElement element, List<MultiplicationFactorOnCPhiForUplift> list, Dictionary<int, object> keys) {
            list.Clear();
            foreach (XmlElement e in GetElements(element, "MultiplicationFactorsCPhiForUplift")) {
                MultiplicationFactorOnCPhiForUplift factor = new MultiplicationFactorOnCPhiForUplift();
                factor.UpliftFactor = double.Parse(e.GetAttribute("UpliftFactor"), CultureInfo.InvariantCulture );
                factor.MultiplicationFactor = double.Parse(e.GetAttribute("MultiplicationFactor"), CultureInfo.InvariantCulture );
                list.Add(factor);
            }
        }

        /// <summary>
        /// The ConsolidationLoad element creates nothing. It only gives the model's existing
        /// ConsolidationLoad a key, so that consolidation values can name it.
        /// </summary>
        private static void ReadConsolidationValues(XmlElement element, StabilityModel model, Dictionary<int, object> keys) {
            XmlElement consolidationLoadElement = GetElement(element, "ConsolidationLoad");
            keys[int.Parse(consolidationLoadElement.GetAttribute("Key"), CultureInfo.InvariantCulture )] = model.ConsolidationLoad;

            foreach (XmlElement e in GetElements(element, "ConsolidationValue")) {
                ConsolidationValue consolidationValue = new ConsolidationValue();
                // Consolidator and Consolidated are stored as untyped objects taken straight from
                // the key map, and whatever kind of object the key maps to is accepted.
                consolidationValue.Consolidator = keys[int.Parse(e.GetAttribute("Consolidator"), CultureInfo.InvariantCulture )];
                consolidationValue.Consolidated = keys[int.Parse(e.GetAttribute("Consolidated"), CultureInfo.InvariantCulture )];
                consolidationValue.Value = double.Parse(e.GetAttribute("Value"), CultureInfo.InvariantCulture );
                // Values are appended to XMLConsolidationValues, which is not cleared here.
                model.XMLConsolidationValues.Add(consolidationValue);
            }
        }


        /// <summary>
        /// Replaces the profile's preconsolidation stresses. Each position comes from a Point read
        /// through the shared key map, so a reused key gives back the coordinates of the earlier
        /// point.
        /// </summary>
        private static void ReadPreconsolidationStresses(XmlElement element, StabilityModel stabilityModel, Dictionary<int, object> keys, bool includeStochasts) {
            stabilityModel.SoilProfile.PreconsolidationStresses.Clear();
            foreach (XmlElement e in GetElements(element, "PreconsolidationStress")) {
                PreConsolidationStress preconsolidationStress = new PreConsolidationStress();
                GeometryPoint p = ReadPoint(GetElement(e, "Point"), keys);
                // Only the coordinates are copied, and the point object itself is not kept.
                // ReadPoint sets just X and Z, so Y is whatever the GeometryPoint already holds.
                preconsolidationStress.X = p.X;
                preconsolidationStress.Y = p.Y;
                preconsolidationStress.Z = p.Z;
                if (includeStochasts) {
                    // The stochast's mean comes from its own element and is not taken from
                    // StressValue.
                    ReadStochast(GetElement(e, "StressStochast"), preconsolidationStress.StressStochast);
                }
                preconsolidationStress.StressValue = double.Parse(e.GetAttribute("StressValue"), CultureInfo.InvariantCulture );
                stabilityModel.SoilProfile.PreconsolidationStresses.Add(preconsolidationStress);
            }
            stabilityModel.PreconsolidationStressModelFactor = double.Parse(element.GetAttribute("PreconsolidationStressModelFactor"), CultureInfo.InvariantCulture );
        }

        private static void ReadUniformLoads(XmlElement element, List<UniformLoad> list, Dictionary<int, object> keys) {
            list.Clear();
            foreach (XmlElement e in GetElements(element, "UniformLoad")) {
                UniformLoad uniformLoad = new UniformLoad();
                // Registered so consolidation values can name the load as consolidator.
                keys[int.Parse(e.GetAttribute("Key"), CultureInfo.InvariantCulture )] = uniformLoad;
                uniformLoad.Magnitude = double.Parse(e.GetAttribute("Magnitude"), CultureInfo.InvariantCulture );
                uniformLoad.DistributionAngle = double.Parse(e.GetAttribute("DistributionAngle"), CultureInfo.InvariantCulture );
                uniformLoad.LoadType = ( UniformLoad.LoadTypeEnum ) System.Enum.Parse(typeof(UniformLoad.LoadTypeEnum), e.GetAttribute("LoadType"));
                uniformLoad.XEnd = double.Parse(e.GetAttribute("XEnd"), CultureInfo.InvariantCulture );
                uniformLoad.XStart = double.Parse(e.GetAttribute("XStart"), CultureInfo.InvariantCulture );
                list.Add(uniformLoad);
            }
        }

        /// <summary>
        /// Copies the location's water levels, phreatic line offsets, heads and leakage lengths
        /// into the existing object. Every attribute is required, because an absent one parses as
        /// an empty string and throws.
        /// </summary>
        private static void ReadLocation(XmlElement element, StabilityLocation location) {
            location.DikeSoilScenario = (DikeSoilScenario)(System.Enum.Parse(typeof(DikeSoilScenario), element.GetAttribute("DikeSoilScenario")));
            location.WaterLevelRiver = double.Parse(element.GetAttribute("WaterLevelRiver"), CultureInfo.InvariantCulture );
            location.WaterLevelRiverAverage = double.Parse(element.GetAttribute("WaterLevelRiverAverage"), CultureInfo.InvariantCulture );
            location.WaterLevelRiverLow = double.Parse(element.GetAttribute("WaterLevelRiverLow"), CultureInfo.InvariantCulture );
            location.WaterLevelPolder = double.Parse(element.GetAttribute("WaterLevelPolder"), CultureInfo.InvariantCulture );
            location.DrainageConstructionPresent = bool.Parse(element.GetAttribute("DrainageConstructionPresent"));
            location.XCoordMiddleDrainageConstruction = double.Parse(element.GetAttribute("XCoordMiddleDrainageConstruction"), CultureInfo.InvariantCulture );
            location.ZCoordMiddleDrainageConstruction = double.Parse(element.GetAttribute("ZCoordMiddleDrainageConstruction"), CultureInfo.InvariantCulture );
            location.MinimumLevelPhreaticLineAtDikeTopRiver = double.Parse(element.GetAttribute("MinimumLevelPhreaticLineAtDikeTopRiver"), CultureInfo.InvariantCulture );
            location.MinimumLevelPhreaticLineAtDikeTopPolder = double.Parse(element.GetAttribute("MinimumLevelPhreaticLineAtDikeTopPolder"), CultureInfo.InvariantCulture );
            location.UseDefaultOffsets = bool.Parse(element.GetAttribute("UseDefaultOffsets"));
            location.PlLineOffsetBelowPointBRingtoetsWti2017 = double.Parse(element.GetAttribute("PlLineOffsetBelowPointBRingtoetsWti2017"), CultureInfo.InvariantCulture);
            location.PlLineOffsetBelowDikeTopAtPolder = double.Parse(element.GetAttribute("PlLineOffsetBelowDikeTopAtPolder"), CultureInfo.InvariantCulture );
            location.PlLineOffsetBelowShoulderBaseInside = double.Parse(element.GetAttribute("PlLineOffsetBelowShoulderBaseInside"), CultureInfo.InvariantCulture);
            location.PlLineOffsetBelowDikeToeAtPolder = double.Parse(element.GetAttribute("PlLineOffsetBelowDikeToeAtPolder"), CultureInfo.InvariantCulture );
            location.HeadInPLLine2Outwards = double.Parse(element.GetAttribute("HeadInPLLine2Outwards"), CultureInfo.InvariantCulture );
            location.HeadInPLLine2Inwards = double.Parse(element.GetAttribute("HeadInPLLine2Inwards"), CultureInfo.InvariantCulture );
            location.HeadInPLLine3 = double.Parse(element.GetAttribute("HeadInPLLine3"), CultureInfo.InvariantCulture );
            location.HeadInPLLine4 = double.Parse(element.GetAttribute("HeadInPLLine4"), CultureInfo.InvariantCulture );
            location.AdjustPl3And4ForUplift = bool.Parse(element.GetAttribute("AdjustPl3And4ForUplift"));
            location.PenetrationLength = double.Parse(element.GetAttribute("PenetrationLength"), CultureInfo.InvariantCulture );
            location.LeakageLengthOutwardsPl3 = double.Parse(element.GetAttribute("LeakageLengthOutwardsPl3"), CultureInfo.InvariantCulture );
            location.LeakageLengthInwardsPl3 = double.Parse(element.GetAttribute("LeakageLengthInwardsPl3"), CultureInfo.InvariantCulture );
            location.LeakageLengthOutwardsPl4 = double.Parse(element.GetAttribute("LeakageLengthOutwardsPl4"), CultureInfo.InvariantCulture );
            location.LeakageLengthInwardsPl4 = double.Parse(element.GetAttribute("LeakageLengthInwardsPl4"), CultureInfo.InvariantCulture );
        }

        /// <summary>
        /// Rebuilds the characteristic points of the surface line in document order. The surface
        /// line's other point lists are not touched here.
        /// </summary>
        private static void ReadSurfaceLine(XmlElement element, SurfaceLine2 surfaceLine, Dictionary<int, object> keys) {
            surfaceLine.CharacteristicPoints.Clear();
            XmlElement characteristicPointsElement = GetElement(element, "CharacteristicPoints");
            foreach (XmlElement characteristicPointElement in GetElements(characteristicPointsElement, "CharacteristicPoint")) {
                CharacteristicPoint characteristicPoint = new CharacteristicPoint();
                characteristicPoint.GeometryPoint = ReadPoint(GetElement(characteristicPointElement, "GeometryPoint"), keys);
                // The height is captured right after the geometry point is attached and written
                // back once the type is set and the point added, so the value from the document is
                // the one that remains.
                double z = characteristicPoint.Z; // Deze opslaan om het te behouden voor later
                characteristicPoint.CharacteristicPointType = (CharacteristicPointType)(System.Enum.Parse(typeof(CharacteristicPointType), characteristicPointElement.GetAttribute("CharacteristicPointType")));
                surfaceLine.CharacteristicPoints.Add(characteristicPoint);
                characteristicPoint.Z = z;
            }
        }

        /// <summary>
        /// Clears the soil list and adds one new Soil for each Soil element. Each soil is
        /// registered in the key map before the profile that refers to it is read.
        /// </summary>
        private static void ReadSoilModel(XmlElement element, SoilModel soilModel, Dictionary<int, object> keys, bool includeStochasts) {
            soilModel.Soils.Clear();
            XmlElement soilsElement = GetElement(element, "Soils");
            foreach (XmlElement childElement in GetElements(soilsElement, "Soil")) {
                Soil soil = new Soil();
                ReadSoil(childElement, soil, keys, includeStochasts);
                soilModel.Soils.Add(soil);
            }
        }

        private static void ReadSoil(XmlElement element, Soil soil, Dictionary<int, object> keys, bool includeStochasts) {
            // Registered first, so that layers and consolidation values read later can find this
            // soil by its key.
            keys[int.Parse(element.GetAttribute("Key"), CultureInfo.InvariantCulture )] = soil;
            soil.Name = element.GetAttribute("Name");
            soil.AbovePhreaticLevel = double.Parse(element.GetAttribute("AbovePhreaticLevel"), CultureInfo.InvariantCulture );
            soil.BelowPhreaticLevel = double.Parse(element.GetAttribute("BelowPhreaticLevel"), CultureInfo.InvariantCulture );
            soil.DilatancyType = (DilatancyType)(System.Enum.Parse(typeof(DilatancyType), element.GetAttribute("DilatancyType")));
            soil.Cohesion = double.Parse(element.GetAttribute("Cohesion"), CultureInfo.InvariantCulture );
            soil.FrictionAngle = double.Parse(element.GetAttribute("FrictionAngle"), CultureInfo.InvariantCulture );
            soil.UsePop = bool.Parse(element.GetAttribute("UsePop"));
            soil.POP = double.Parse(element.GetAttribute("POP"), CultureInfo.InvariantCulture );
            soil.RatioCuPc = double.Parse(element.GetAttribute("RatioCuPc"), CultureInfo.InvariantCulture );
            soil.StrengthIncreaseExponent = double.Parse(element.GetAttribute("StrengthIncreaseExponent"), CultureInfo.InvariantCulture );
            soil.OCR = double.Parse(element.GetAttribute("OCR"), CultureInfo.InvariantCulture );
            // Set to false before the shear strength model from the document is assigned, so the
            // soil ends up with that model and the flag cleared.
            soil.UseDefaultShearStrengthModel = false;
            soil.ShearStrengthModel = (ShearStrengthModel)(System.Enum.Parse(typeof(ShearStrengthModel), element.GetAttribute("ShearStrengthModel")));

            //Stochasten
            if (includeStochasts) {
                // Each stochast element is required once stochasts are included. A missing one
                // reaches ReadStochast as null and throws there.
                ReadStochast(GetElement(element, "CohesionStochast"), soil.CohesionStochast);
                ReadStochast(GetElement(element, "FrictionAngleStochast"), soil.FrictionAngleStochast);
                ReadStochast(GetElement(element, "POPStochast"), soil.POPStochast);
                ReadStochast(GetElement(element, "RatioCuPcStochast"), soil.RatioCuPcStochast);
                ReadStochast(GetElement(element, "StrengthIncreaseExponentStochast"), soil.StrengthIncreaseExponentStochast);
            }
        }

        /// <summary>
        /// Overwrites the distribution type, mean, deviation and shift of the given Stochast. The
        /// element must not be null.
        /// </summary>
        private static void ReadStochast(XmlElement element, Stochast stochast) {
            stochast.DistributionType = (DistributionType)(System.Enum.Parse(typeof(DistributionType), element.GetAttribute("DistributionType")));
            stochast.Mean = double.Parse(element.GetAttribute("Mean"), CultureInfo.InvariantCulture );
            stochast.Deviation = double.Parse(element.GetAttribute("Deviation"), CultureInfo.InvariantCulture );
            stochast.Shift = double.Parse(element.GetAttribute("Shift"), CultureInfo.InvariantCulture );
        }

        /// <summary>
        /// The geometry is read first, so that each surface layer can resolve its GeometrySurface
        /// by key. Layers are appended to soilProfile.Surfaces, which is not cleared here.
        /// </summary>
        private static void ReadSoilProfile(XmlElement element, SoilProfile2D soilProfile, Dictionary<int, object> keys) {
            ReadGeometry(GetElement(element, "Geometry"), soilProfile.Geometry, keys);
            XmlElement surfacesElement = GetElement(element, "Surfaces");
            foreach (XmlElement childElement in GetElements(surfacesElement, "Surface")) {
                SoilLayer2D layer = new SoilLayer2D();
                ReadSoilLayer(childElement, layer, keys);
                soilProfile.Surfaces.Add(layer);
            }
        }

        /// <summary>
        /// The soil and surface keys must already be in the map. A key that is missing throws a
        /// KeyNotFoundException, and a key held by another kind of object throws an
        /// InvalidCastException.
        /// </summary>
        private static void ReadSoilLayer(XmlElement element, SoilLayer2D surface, Dictionary<int, object> keys) {
            keys[int.Parse(element.GetAttribute("Key"), CultureInfo.InvariantCulture )] = surface;
            surface.Soil = (Soil)(keys[int.Parse(element.GetAttribute("Soil"), CultureInfo.InvariantCulture )]);
            surface.GeometrySurface = (GeometrySurface)(keys[int.Parse(element.GetAttribute("Surface"), CultureInfo.InvariantCulture )]);
            surface.IsAquifer = bool.Parse(element.GetAttribute("IsAquifer"));
        }

        /// <summary>
        /// Clears the four geometry lists and refills them in the order points, curves, loops,
        /// surfaces. Curves name points, loops name curves and surfaces name loops, so each kind
        /// must already be registered before the next kind is read.
        /// </summary>
        private static void ReadGeometry(XmlElement element, GeometryData geometry, Dictionary<int, object> keys) {
            geometry.Points.Clear();
            geometry.Curves.Clear();
            geometry.Loops.Clear();
            geometry.Surfaces.Clear();
            geometry.Left = double.Parse(element.GetAttribute("Left"), CultureInfo.InvariantCulture );
            geometry.Right = double.Parse(element.GetAttribute("Right"), CultureInfo.InvariantCulture );
            geometry.Bottom = double.Parse(element.GetAttribute("Bottom"), CultureInfo.InvariantCulture );

            XmlElement pointsElement = GetElement(element, "Points");
            foreach (XmlElement pointElement in GetElements(pointsElement, "Point")) {
                geometry.Points.Add(ReadPoint(pointElement, keys));
            }

            XmlElement curvesElement = GetElement(element, "Curves");
            foreach (XmlElement curveElement in GetElements(curvesElement, "Curve")) {
                geometry.Curves.Add(ReadCurve(curveElement, keys));
            }

            XmlElement loopsElement = GetElement(element, "Loops");
            foreach (XmlElement loopElement in GetElements(loopsElement, "Loop")) {
                geometry.Loops.Add(ReadLoop(loopElement, keys));
            }

            XmlElement surfacesElement = GetElement(element, "Surfaces");
            foreach (XmlElement surfaceElement in GetElements(surfacesElement, "Surface")) {
                geometry.Surfaces.Add(ReadSurface(surfaceElement, keys));
            }
        }

        /// <summary>
        /// Returns the existing object when the key is already known. Two Surface elements that
        /// share key 5 therefore add the same GeometrySurface twice, and the second element's loops
        /// are never read. The new surface is registered before its loops are resolved.
        /// </summary>
        private static GeometrySurface ReadSurface(XmlElement element, Dictionary<int, object> keys) {
            int key = int.Parse(element.GetAttribute("Key"), CultureInfo.InvariantCulture );
            if (keys.ContainsKey(key)) {
                return (GeometrySurface)keys[key];
            }
            GeometrySurface value = new GeometrySurface();
            keys[key] = value;
            value.OuterLoop = (GeometryLoop)(keys[int.Parse(element.GetAttribute("OuterLoop"), CultureInfo.InvariantCulture )]);
            value.InnerLoops.Clear();

            XmlElement innerLoopsElement = GetElement(element, "InnerLoops");
            foreach (XmlElement childElement in GetElements(innerLoopsElement, "InnerLoop")) {
                GeometryLoop innerLoop = (GeometryLoop)(keys[int.Parse(childElement.GetAttribute("Loop"), CultureInfo.InvariantCulture )]);
                value.InnerLoops.Add(innerLoop);
            }
            return value;
        }

        /// <summary>
        /// Follows the same rule as ReadSurface: a known key returns the earlier object unchanged,
        /// and a new loop takes its curves from the map in document order.
        /// </summary>
        private static GeometryLoop ReadLoop(XmlElement element, Dictionary<int, object> keys) {
            int key = int.Parse(element.GetAttribute("Key"), CultureInfo.InvariantCulture );
            if (keys.ContainsKey(key)) {
                return (GeometryLoop)keys[key];
            }
            GeometryLoop value = new GeometryLoop();
            keys[key] = value;
            value.CurveList.Clear();

            XmlElement curvesElement = GetElement(element, "Curves");
            foreach (XmlElement childElement in GetElements(curvesElement, "Curve")) {
                GeometryCurve curve = (GeometryCurve)(keys[int.Parse(childElement.GetAttribute("Curve"), CultureInfo.InvariantCulture )]);
                value.CurveList.Add(curve);
            }
            return value;
        }

        /// <summary>
        /// A new curve takes its head point and end point from the map, so both points must come
        /// earlier in the Points section.
        /// </summary>
        private static GeometryCurve ReadCurve(XmlElement element, Dictionary<int, object> keys) {
            int key = int.Parse(element.GetAttribute("Key"), CultureInfo.InvariantCulture );
            if (keys.ContainsKey(key)) {
                return (GeometryCurve)keys[key];
            }
            GeometryCurve value = new GeometryCurve();
            keys[key] = value;
            value.HeadPoint = (GeometryPoint)(keys[int.Parse(element.GetAttribute("HeadPoint"), CultureInfo.InvariantCulture )]);
            value.EndPoint = (GeometryPoint)(keys[int.Parse(element.GetAttribute("EndPoint"), CultureInfo.InvariantCulture )]);
            return value;
        }

        /// <summary>
        /// The first element with a given key decides the point. If Key 7 appears in the geometry
        /// with X=2 and later in the surface line with X=9, both uses get the same object with X=2.
        /// Only X and Z are read.
        /// </summary>
        private static GeometryPoint ReadPoint(XmlElement element, Dictionary<int, object> keys) {
            int key = int.Parse(element.GetAttribute("Key"), CultureInfo.InvariantCulture );
            if (keys.ContainsKey(key)) {
                return (GeometryPoint)keys[key];
            }
            GeometryPoint value = new GeometryPoint();
            keys[key] = value;
            value.X = double.Parse(element.GetAttribute("X"), CultureInfo.InvariantCulture );
            value.Z = double.Parse(element.GetAttribute("Z"), CultureInfo.InvariantCulture );
            return value;
        }

        /// <summary>
        /// Builds a new point each time, with no key lookup. The Z attribute is stored in Y,
        /// because Point2D has no Z.
        /// </summary>
        private static Point2D ReadPoint2D(XmlElement element) {
            Point2D point = new Point2D();
            point.X = double.Parse(element.GetAttribute("X"), CultureInfo.InvariantCulture );
            point.Y = double.Parse(element.GetAttribute("Z"), CultureInfo.InvariantCulture );
            return point;

        }

        /// <summary>
        /// Fills a result from its root element. The Succeeded attribute becomes Calculated, and
        /// SafetyFactor becomes FactorOfSafety.
        /// </summary>
        private static void ReadStabilityModelResult(XmlElement element, StabilityAssessmentCalculationResult result) {
            result.Calculated = bool.Parse(element.GetAttribute("Succeeded"));
            result.FactorOfSafety = double.Parse(element.GetAttribute("SafetyFactor"), CultureInfo.InvariantCulture );
            result.ZValue = double.Parse(element.GetAttribute("ZValue"), CultureInfo.InvariantCulture );

            result.Curve = ReadSlidingCurve(GetElement(element, "MinimumSafetyCurve"));
            // A new location and waternet are created for the result, and ReadWaternet sets the
            // location's creation mode from the waternet's IsGenerated flag.
            result.Location = new StabilityLocation();
            result.Waternet = new Waternet();
            // This key map is private to the result document, so waternet lines here can only name
            // head lines from this same waternet.
            ReadWaternet(GetElement(element, "Waternet"), result.Waternet, result.Location, new Dictionary<int, object>());
            ReadMessages(GetElement(element, "Messages"), result.Messages);
        }

        /// <summary>
        /// Chooses the curve class from CurveType with an exact, case-sensitive match. Any other
        /// value, an empty one included, leaves a plain SlidingCurve, which is given slices but no
        /// geometry.
        /// </summary>
        private static SlidingCurve ReadSlidingCurve(XmlElement element) {
            SlidingCurve curve = new SlidingCurve();
            string curveType = element.GetAttribute("CurveType");
            switch (curveType) {
                case "Circle":
                    curve = new SlidingCircle();
                    break;
                case "DualCircle":
                    curve = new SlidingDualCircle();
                    break;
                case "Plane":
                    curve = new SlidingPlane();
                    break;
            }

            //Acties
            if (curve is SlidingDualCircle) {
                SlidingDualCircle dualCircle = (SlidingDualCircle) curve;
                dualCircle.ActiveCircle.X = double.Parse(element.GetAttribute("ActiveCircleCenterX"), CultureInfo.InvariantCulture );
                // The centre's Z attribute is stored in Y, as ReadPoint2D does for slice corners.
                dualCircle.ActiveCircle.Y = double.Parse(element.GetAttribute("ActiveCircleCenterZ"), CultureInfo.InvariantCulture );
                dualCircle.ActiveRadius = double.Parse(element.GetAttribute("ActiveCircleRadius"), CultureInfo.InvariantCulture );

                dualCircle.PassiveCircle.X = double.Parse(element.GetAttribute("PassiveCircleCenterX"), CultureInfo.InvariantCulture );
                dualCircle.PassiveCircle.Y = double.Parse(element.GetAttribute("PassiveCircleCenterZ"), CultureInfo.InvariantCulture );
                dualCircle.PassiveRadius = double.Parse(element.GetAttribute("PassiveCircleRadius"), CultureInfo.InvariantCulture );

                // The non-iterated forces go into the properties that end in 0, and the iterated
                // forces go into the plain properties.
                dualCircle.HorizontalForce0 = double.Parse(element.GetAttribute("NonIteratedHorizontaleForce"), CultureInfo.InvariantCulture );
                dualCircle.ActiveForce0 = double.Parse(element.GetAttribute("NonIteratedActiveForce"), CultureInfo.InvariantCulture );
                dualCircle.PassiveForce0 = double.Parse(element.GetAttribute("NonIteratedPassiveForce"), CultureInfo.InvariantCulture );

                dualCircle.HorizontalForce = double.Parse(element.GetAttribute("IteratedHorizontaleForce"), CultureInfo.InvariantCulture );
                dualCircle.ActiveForce = double.Parse(element.GetAttribute("IteratedActiveForce"), CultureInfo.InvariantCulture );
                dualCircle.PassiveForce = double.Parse(element.GetAttribute("IteratedPassiveForce"), CultureInfo.InvariantCulture );
                dualCircle.DrivingMomentActive = double.Parse(element.GetAttribute("DrivingMomentActive"), CultureInfo.InvariantCulture );

                dualCircle.DrivingMomentPassive = double.Parse(element.GetAttribute("DrivingMomentPassive"), CultureInfo.InvariantCulture );
                dualCircle.ResistingMomentActive = double.Parse(element.GetAttribute("ResistingMomentActive"), CultureInfo.InvariantCulture );
                dualCircle.ResistingMomentPassive = double.Parse(element.GetAttribute("ResistingMomentPassive"), CultureInfo.InvariantCulture );
                dualCircle.LeftCircleIsActive = bool.Parse(element.GetAttribute("LeftCircleIsActive"));
            }

            //Slices
            foreach (XmlElement sliceElement in GetElements(GetElement(element, "Slices"), "Slice")) {
                Slice slice = new Slice();
                // The index is the number of slices added so far, so slices are numbered 0, 1, 2
                // in document order.
                slice.Index = curve.Slices.Count;
                slice.TopLeft = ReadPoint2D(GetElement(sliceElement, "TopLeftPoint"));
                slice.TopRight = ReadPoint2D(GetElement(sliceElement, "TopRightPoint"));
                slice.BottomLeft = ReadPoint2D(GetElement(sliceElement, "BottomLeftPoint"));
                slice.BottomRight = ReadPoint2D(GetElement(sliceElement, "BottomRightPoint"));
                slice.Cohesion = double.Parse(sliceElement.GetAttribute("Cohesion"), CultureInfo.InvariantCulture );
                slice.Phi = double.Parse(sliceElement.GetAttribute("FrictionAngle"), CultureInfo.InvariantCulture );
                // Several slice properties carry names that differ from their attributes:
                // CriticalPressure fills PGrens, FrictionAngle fills Phi, and PorePressure fills
                // PoreOnSurface.
                slice.PGrens = double.Parse(sliceElement.GetAttribute("CriticalPressure"), CultureInfo.InvariantCulture );
                slice.OCR = double.Parse(sliceElement.GetAttribute("OCR"), CultureInfo.InvariantCulture );
                slice.POP = double.Parse(sliceElement.GetAttribute("POP"), CultureInfo.InvariantCulture );
                slice.DegreeofConsolidationPorePressure = double.Parse(sliceElement.GetAttribute("DegreeofConsolidationPorePressure"), CultureInfo.InvariantCulture );
                slice.PorePressureDueToDegreeOfConsolidationLoad = double.Parse(sliceElement.GetAttribute("PorePressureDueToDegreeOfConsolidationLoad"), CultureInfo.InvariantCulture );
                slice.Dilatancy = double.Parse(sliceElement.GetAttribute("Dilatancy"), CultureInfo.InvariantCulture );
                slice.ExternalLoad = double.Parse(sliceElement.GetAttribute("ExternalLoad"), CultureInfo.InvariantCulture );
                slice.HydrostaticPorePressure = double.Parse(sliceElement.GetAttribute("HydrostaticPorePressure"), CultureInfo.InvariantCulture );
                slice.LeftForce = double.Parse(sliceElement.GetAttribute("LeftForce"), CultureInfo.InvariantCulture );
                slice.LeftForceAngle = double.Parse(sliceElement.GetAttribute("LeftForceAngle"), CultureInfo.InvariantCulture );
                slice.LeftForceY = double.Parse(sliceElement.GetAttribute("LeftForceY"), CultureInfo.InvariantCulture );
                slice.RightForce = double.Parse(sliceElement.GetAttribute("RightForce"), CultureInfo.InvariantCulture );
                slice.RightForceAngle = double.Parse(sliceElement.GetAttribute("RightForceAngle"), CultureInfo.InvariantCulture );
                slice.RightForceY = double.Parse(sliceElement.GetAttribute("RightForceY"), CultureInfo.InvariantCulture );
                slice.LoadStress = double.Parse(sliceElement.GetAttribute("LoadStress"), CultureInfo.InvariantCulture );
                slice.NormalStress = double.Parse(sliceElement.GetAttribute("NormalStress"), CultureInfo.InvariantCulture );
                slice.PoreOnSurface = double.Parse(sliceElement.GetAttribute("PorePressure"), CultureInfo.InvariantCulture );
                slice.HPoreOnSurface = double.Parse(sliceElement.GetAttribute("HorizontalPorePressure"), CultureInfo.InvariantCulture );
                slice.VPoreOnSurface = double.Parse(sliceElement.GetAttribute("VerticalPorePressure"), CultureInfo.InvariantCulture );
                slice.PiezometricPorePressure = double.Parse(sliceElement.GetAttribute("PiezometricPorePressure"), CultureInfo.InvariantCulture );
                slice.EffectiveStress = double.Parse(sliceElement.GetAttribute("EffectiveStress"), CultureInfo.InvariantCulture );
                slice.ExcessPorePressure = double.Parse(sliceElement.GetAttribute("ExcessPorePressure"), CultureInfo.InvariantCulture );
                slice.ShearStress = double.Parse(sliceElement.GetAttribute("ShearStress"), CultureInfo.InvariantCulture );
                slice.SoilStress = double.Parse(sliceElement.GetAttribute("SoilStress"), CultureInfo.InvariantCulture );
                slice.TotalPorePressure = double.Parse(sliceElement.GetAttribute("TotalPorePressure"), CultureInfo.InvariantCulture );
                slice.TotalStress = double.Parse(sliceElement.GetAttribute("TotalStress"), CultureInfo.InvariantCulture );
                slice.Weight = double.Parse(sliceElement.GetAttribute("Weight"), CultureInfo.InvariantCulture );
                curve.Slices.Add(slice);
            }
            return curve;
        }

        /// <summary>
        /// Clears the list and adds one LogMessage for each Message child, in document order. An
        /// unknown MessageType name throws when Enum.Parse is called.
        /// </summary>
        private static void ReadMessages(XmlElement element, List<LogMessage> messages) {
            messages.Clear();
            foreach (XmlElement childElement in GetElements(element, "Message")) {
                LogMessage message = new LogMessage();
                message.Message = childElement.GetAttribute("Message");
                message.MessageType = (LogMessageType)(System.Enum.Parse(typeof(LogMessageType), childElement.GetAttribute("MessageType")));
                messages.Add(message);
            }
        }
    }
}
