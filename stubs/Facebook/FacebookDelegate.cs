// Stand-in for the Facebook SDK for Unity: Facebook sign-in is not on these machines.

/// <summary>
/// Receives the answer to FB.Login, FB.API, FB.AppRequest and FB.GetDeepLink.
/// </summary>
public delegate void FacebookDelegate(FBResult result);
