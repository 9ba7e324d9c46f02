/*
 * Toggles for sound and music, plus commands that stop all sound effects or all music.
 */
namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    public enum CommonSoundActionEventType
    {
        SoundOn,
        SoundOff,
        MusicOn,
        MusicOff,
        StopAllSoundFx,
        StopAllMusic
    }
}
