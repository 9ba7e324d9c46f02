// Stand-in for the Facebook SDK for Unity: Facebook sign-in is not on these machines.

namespace Facebook
{
    /// <summary>
    /// The HTTP method of a graph call made with FB.API.
    /// </summary>
    public enum HttpMethod
    {
        GET
    }
}
