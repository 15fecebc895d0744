namespace Quarovan.Standard.Logging
{
    /// <summary>
    /// A message of a calculation, with its type.
    /// </summary>
    public class LogMessage
    {
        public LogMessageType MessageType { get; set; }

        public string Message { get; set; }
    }
}
