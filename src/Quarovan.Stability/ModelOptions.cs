namespace Quarovan.Stability
{
    /// <summary>
    /// The stability model that a calculation uses.
    /// </summary>
    public enum ModelOptions
    {
        UpliftVan,
        UpliftVan2012,
        Spencer,
        Bishop
    }
}
