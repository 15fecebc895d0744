namespace Quarovan.Standard.Data
{
    /// <summary>
    /// Holds the global switch that says whether values are transformed when they are read and written.
    /// </summary>
    public static class TransformerManager
    {
        public static bool UseTransformer { get; set; }
    }
}
