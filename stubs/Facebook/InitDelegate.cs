// Stand-in for the Facebook SDK for Unity: Facebook sign-in is not on these machines.

/// <summary>
/// Called once FB.Init has finished.
/// </summary>
public delegate void InitDelegate();
