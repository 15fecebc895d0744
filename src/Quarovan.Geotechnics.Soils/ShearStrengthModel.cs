namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// How the shear strength of a soil is found.
    /// </summary>
    public enum ShearStrengthModel
    {
        Drained,
        Undrained,
        UndrainedPower,
        SuTable
    }
}
