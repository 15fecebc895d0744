/*
 * Extends Location, so it also carries WaternetCreationMode, which starts as UserDefined. A
 * StabilityModel owns one get-only instance. The example hands that same object to a result's
 * Location, so changes through either are seen by both. Every other value starts at zero, false or
 * the first enum member until set.
 */
using Quarovan.Geotechnics.WaternetCreator;

namespace Quarovan.Stability
{
    /// <summary>
    /// A dike location with its water levels, drainage, phreatic line offsets, heads and leakage lengths.
    /// </summary>
    public class StabilityLocation : Location
    {
        /// <summary>
        /// Starts as ClayDikeOnClay, the first member of DikeSoilScenario, unless set.
        /// </summary>
        public DikeSoilScenario DikeSoilScenario { get; set; }

        public double WaterLevelRiver { get; set; }

        public double WaterLevelRiverAverage { get; set; }

        public double WaterLevelRiverLow { get; set; }

        public double WaterLevelPolder { get; set; }

        public bool DrainageConstructionPresent { get; set; }

        public double XCoordMiddleDrainageConstruction { get; set; }

        public double ZCoordMiddleDrainageConstruction { get; set; }

        public double MinimumLevelPhreaticLineAtDikeTopRiver { get; set; }

        public double MinimumLevelPhreaticLineAtDikeTopPolder { get; set; }

        public bool UseDefaultOffsets { get; set; }

        public double PlLineOffsetBelowPointBRingtoetsWti2017 { get; set; }

        public double PlLineOffsetBelowDikeTopAtPolder { get; set; }

        public double PlLineOffsetBelowShoulderBaseInside { get; set; }

        public double PlLineOffsetBelowDikeToeAtPolder { get; set; }

        public double HeadInPLLine2Outwards { get; set; }

        public double HeadInPLLine2Inwards { get; set; }

        public double HeadInPLLine3 { get; set; }

        public double HeadInPLLine4 { get; set; }

        public bool AdjustPl3And4ForUplift { get; set; }

        public double PenetrationLength { get; set; }

        public double LeakageLengthOutwardsPl3 { get; set; }

        public double LeakageLengthInwardsPl3 { get; set; }

        public double LeakageLengthOutwardsPl4 { get; set; }

        public double LeakageLengthInwardsPl4 { get; set; }
    }
}
