namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// What a command's input did this frame: None while idle, InputDown on the press,
    /// InputContinues while held, InputUp on the release.
    /// </summary>
    public enum InputState
    {
        None,
        InputDown,
        InputContinues,
        InputUp
    }
}
