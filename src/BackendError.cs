/// <summary>
/// Pairs a short error code with a message, and ToString renders both as one bracketed line for
/// logging.
/// </summary>
public struct BackendError
{
    public string errorShortcode;
    public string errorMessage;

    public BackendError(string errorShortcode, string errorMessage)
    {
        this.errorShortcode = errorShortcode;
        this.errorMessage = errorMessage;
    }
    public override string ToString()
    {
        return $"[Error({errorShortcode}) = {errorMessage}]";
    }
}
