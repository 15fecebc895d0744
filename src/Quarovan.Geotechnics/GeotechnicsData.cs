namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The geotechnical data of a model, holding its current waternet.
    /// </summary>
    public class GeotechnicsData
    {
        public Waternet CurrentWaternet { get; } = new Waternet();
    }
}
