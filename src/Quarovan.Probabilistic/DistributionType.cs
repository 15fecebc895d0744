namespace Quarovan.Probabilistic
{
    /// <summary>
    /// The probability distribution of a stochast.
    /// </summary>
    public enum DistributionType
    {
        Normal,
        Lognormal,
        LognormalMuSigma,
        Deterministic
    }
}
