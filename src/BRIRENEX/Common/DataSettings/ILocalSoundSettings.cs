namespace BRIRENEX.Common.DataSettings
{
    /// <summary>
    /// The player's sound and music switches, kept on the device between sessions.
    /// </summary>
    public interface ILocalSoundSettings
    {
        bool IsSoundOn { get; set; }

        bool IsMusicOn { get; set; }
    }
}
