namespace Quarovan.Geotechnics.WaternetCreator
{
    /// <summary>
    /// Whether a waternet is given by the user or generated.
    /// </summary>
    public enum WaternetCreationMode
    {
        UserDefined,
        GeneratedWithPL1
    }
}
