namespace Quarovan.Geotechnics.Consolidation
{
    /// <summary>
    /// The degree to which one object, such as a load, consolidates another, such as a layer.
    /// </summary>
    public class ConsolidationValue
    {
        public object Consolidator { get; set; }

        public object Consolidated { get; set; }

        public double Value { get; set; }
    }
}
