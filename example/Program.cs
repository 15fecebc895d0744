/*
 * Builds a small Uplift-Van model by hand and writes it to XML twice with WTISerializer, once with
 * the flag false and once with it true. It reads each string back with WTIDeserializer under the
 * same flag and prints what came back. It then does the same round trip for a hand-made
 * calculation result, and prints the XML of two validation findings. Geometry, layers and waternet
 * share point and curve objects, so later lines pick them out by list index.
 */
using System;
using System.Linq;
using Quarovan.AssessmentMechanism;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Stability;
using Quarovan.Stability.IO.WTI;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Validation;

// A model of a sand layer under a clay dike body.
StabilityModel model = new StabilityModel { ModelOption = ModelOptions.UpliftVan, MaximumSliceWidth = 0.5, ModelUncertaintyParameter = 1 };
Soil clay = new Soil { Name = "Clay", Cohesion = 5, FrictionAngle = 22.5, AbovePhreaticLevel = 17, BelowPhreaticLevel = 18 };
Soil sand = new Soil { Name = "Sand", FrictionAngle = 30, AbovePhreaticLevel = 19, BelowPhreaticLevel = 20 };
// CohesionStochast is an object separate from Cohesion, so setting Cohesion to 5 above leaves this
// mean at zero; the stochastic read-back below prints it.
clay.CohesionStochast.Mean = 5;
// Clay goes in first, so Soils[0] is the clay that the read-back line names.
model.Soils.AddRange(new[] { clay, sand });
GeometryData geometry = model.SoilProfile.Geometry;
// Points by index: 0 (0,-10), 1 (20,-10), 2 (20,-4), 3 (0,-4), 4 (20,0), 5 (0,0); Y is always 0
// and Z is the height.
foreach (var (x, z) in new[] { (0.0, -10.0), (20.0, -10.0), (20.0, -4.0), (0.0, -4.0), (20.0, 0.0), (0.0, 0.0) })
{
    geometry.Points.Add(new GeometryPoint(x, 0, z));
}
// Curves 0 to 3 go round the sand rectangle and curves 4 to 6 close the clay above it; curve 2,
// from point 2 to 3 at z -4, belongs to both.
foreach (var (head, end) in new[] { (0, 1), (1, 2), (2, 3), (3, 0), (2, 4), (4, 5), (5, 3) })
{
    geometry.Curves.Add(new GeometryCurve { HeadPoint = geometry.Points[head], EndPoint = geometry.Points[end] });
}
// AddLayer looks the curves up by index, so every curve must already be added; the sand fills x 0
// to 20 at z -10 to -4, and the clay fills z -4 to 0.
AddLayer(sand, true, 0, 1, 2, 3);
AddLayer(clay, false, 2, 4, 5, 6);
model.SurfaceLine2.CharacteristicPoints.Add(new CharacteristicPoint { CharacteristicPointType = CharacteristicPointType.DikeTopAtRiver, GeometryPoint = geometry.Points[5] });
Waternet waternet = model.GeotechnicsData.CurrentWaternet;
waternet.UnitWeight = 9.81;
waternet.PhreaticLine = new PhreaticLine { Name = "Phreatic line" };
waternet.PhreaticLine.Points.AddRange(new[] { new GeometryPoint(0, 0, -1), new GeometryPoint(20, 0, -2) });
HeadLine headLine = new HeadLine { Name = "Head line 1" };
headLine.Points.AddRange(new[] { new GeometryPoint(0, 0, -3), new GeometryPoint(20, 0, -3) });
waternet.HeadLineList.Add(headLine);
WaternetLine waternetLine = new WaternetLine { Name = "Top of sand", HeadLine = headLine };
// The waternet line reuses geometry points 3 and 2, so it lies on the sand top at z -4 and takes
// its head from the head line at z -3.
waternetLine.Points.AddRange(new[] { geometry.Points[3], geometry.Points[2] });
waternet.WaternetLineList.Add(waternetLine);
model.UniformLoads.Add(new UniformLoad { Magnitude = 13, XStart = 8, XEnd = 12 });
model.SoilProfile.PreconsolidationStresses.Add(new PreConsolidationStress { X = 10, Z = -6, StressValue = 55 });
string xml = WTISerializer.Serialize(model, false);
string stochasticXml = WTISerializer.Serialize(model, true);
Console.WriteLine("Serialize(model, false):\n" + xml + "\n");
Console.WriteLine("Serialize(model, true):\n" + stochasticXml + "\n");
StabilityModel read = WTIDeserializer.Deserialize(xml, false);
StabilityModel readStochastic = WTIDeserializer.Deserialize(stochasticXml, true);
Console.WriteLine($"Read back: {read.Soils.Count} soils, first {read.Soils[0].Name}; {read.SoilProfile.Surfaces.Count} layers; "
    + $"waternet line on {read.GeotechnicsData.CurrentWaternet.WaternetLineList[0].HeadLine.Name}; cohesion stochast mean {readStochastic.Soils[0].CohesionStochast.Mean}\n");
Console.WriteLine("CanSerialize(model): " + WTISerializer.CanSerialize(model) + "\n");

// The result of a calculation on that model.
StabilityAssessmentCalculationResult result = new StabilityAssessmentCalculationResult
{
    Calculated = true, FactorOfSafety = 1.23, ZValue = 0.45, Waternet = waternet, Location = model.Location, Curve = new SlidingCurve()
};
// Two slices, for i = 0 and 1: x runs from 8 to 9 and from 9 to 10, each bottom slopes from y -3
// to -3.5, and the pore pressures are 20 and 21.
for (int i = 0; i < 2; i++)
{
    result.Curve.Slices.Add(new Slice { TopLeft = new Point2D { X = 8 + i }, TopRight = new Point2D { X = 9 + i }, BottomLeft = new Point2D { X = 8 + i, Y = -3 },
        BottomRight = new Point2D { X = 9 + i, Y = -3.5 }, Cohesion = 5, Phi = 22.5, PoreOnSurface = 20 + i, Weight = 50 });
}
result.Messages.Add(new LogMessage { MessageType = LogMessageType.Info, Message = "Calculation finished" });
result.Messages.Add(new LogMessage { MessageType = LogMessageType.Warning, Message = "Grid at its boundary" });
string resultXml = WTISerializer.SerializeResult(result);
Console.WriteLine("SerializeResult(result):\n" + resultXml + "\n");
StabilityAssessmentCalculationResult readResult = WTIDeserializer.DeserializeResult(resultXml);
Console.WriteLine($"Read back: safety factor {readResult.FactorOfSafety}, {readResult.Curve.Slices.Count} slices, first message \"{readResult.Messages[0].Message}\"\n");

Console.WriteLine("SerializeValidation:\n" + WTISerializer.SerializeValidation(new IValidationResult[]
{
    new ValidationResult(LogMessageType.Error, "Cohesion is negative", clay.Name),
    new ValidationResult(LogMessageType.Warning, "No uniform load", null)
}));

// Local function that captures geometry and model. It builds one loop from existing curves, so
// neighbouring layers share curve objects, and then adds the loop, the surface and the layer in
// that order.
void AddLayer(Soil soil, bool isAquifer, params int[] curves)
{
    GeometryLoop loop = new GeometryLoop();
    loop.CurveList.AddRange(curves.Select(curve => geometry.Curves[curve]));
    GeometrySurface surface = new GeometrySurface { OuterLoop = loop };
    geometry.Loops.Add(loop);
    geometry.Surfaces.Add(surface);
    model.SoilProfile.Surfaces.Add(new SoilLayer2D { Soil = soil, GeometrySurface = surface, IsAquifer = isAquifer });
}

/// <summary>
/// A validation finding as a caller of the library hands it in.
/// </summary>
record ValidationResult(LogMessageType MessageType, string Text, object Subject) : IValidationResult;
