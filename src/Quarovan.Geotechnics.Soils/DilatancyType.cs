namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// The dilatancy of a soil.
    /// </summary>
    public enum DilatancyType
    {
        Zero,
        Phi,
        MinusPhi
    }
}
