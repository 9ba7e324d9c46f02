// Stand-in for the Facebook SDK for Unity: Facebook sign-in is not on these machines.

/// <summary>
/// The answer to an SDK call: the reply's text and, on a failure, an error. A success has a null
/// Error.
/// </summary>
public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }

    public string Error { get; private set; }
}
