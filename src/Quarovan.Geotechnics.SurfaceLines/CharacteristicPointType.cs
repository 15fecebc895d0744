namespace Quarovan.Geotechnics.SurfaceLines
{
    /// <summary>
    /// What a characteristic point marks on the dike.
    /// </summary>
    public enum CharacteristicPointType
    {
        SurfaceLevelOutside,
        DikeTopAtRiver,
        DikeTopAtPolder,
        DikeToeAtPolder
    }
}
