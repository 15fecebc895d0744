namespace Quarovan.Geotechnics.WaternetCreator
{
    /// <summary>
    /// A dike location, as far as the creation of its waternet goes.
    /// </summary>
    public class Location
    {
        public WaternetCreationMode WaternetCreationMode { get; set; }
    }
}
