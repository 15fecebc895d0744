namespace Quarovan.Stability
{
    /// <summary>
    /// The kind of calculation that a model is made for.
    /// </summary>
    public enum CalculationModel
    {
        NormStabilityAssessment
    }
}
