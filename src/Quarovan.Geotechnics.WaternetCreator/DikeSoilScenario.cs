namespace Quarovan.Geotechnics.WaternetCreator
{
    /// <summary>
    /// The soils of a dike and of the ground under it.
    /// </summary>
    public enum DikeSoilScenario
    {
        ClayDikeOnClay,
        SandDikeOnClay,
        ClayDikeOnSand,
        SandDikeOnSand
    }
}
