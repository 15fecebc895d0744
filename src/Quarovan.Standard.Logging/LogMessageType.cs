namespace Quarovan.Standard.Logging
{
    /// <summary>
    /// The severity of a message.
    /// </summary>
    public enum LogMessageType
    {
        Info,
        Warning,
        Error
    }
}
