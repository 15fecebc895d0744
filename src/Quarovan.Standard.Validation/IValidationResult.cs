using Quarovan.Standard.Logging;

namespace Quarovan.Standard.Validation
{
    /// <summary>
    /// One finding of a validation: its severity, its text and the object it is about, if any.
    /// </summary>
    public interface IValidationResult
    {
        LogMessageType MessageType { get; }

        string Text { get; }

        object Subject { get; }
    }
}
