namespace Quarovan.Stability
{
    /// <summary>
    /// Which way the slip circles of a grid face.
    /// </summary>
    public enum GridOrientation
    {
        Inwards,
        Outwards
    }
}
