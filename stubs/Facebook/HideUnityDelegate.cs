// Stand-in for the Facebook SDK for Unity: Facebook sign-in is not on these machines.

/// <summary>
/// Told whether the game is shown again (true) or hidden behind an SDK dialog (false).
/// </summary>
public delegate void HideUnityDelegate(bool isGameShown);
