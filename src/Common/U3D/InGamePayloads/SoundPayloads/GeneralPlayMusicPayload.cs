using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    public class GeneralPlayMusicPayload : BasePlaySoundPayload
    {
        /// <summary>
        /// Defaults: play, no loop, no fade, volume 1; the track is named by a string.
        /// </summary>
        public GeneralPlayMusicPayload(string musicToPlay, bool isPlaySound = true, bool isLoop = false, uint fadeMillis = 0u, float volume = 1f)
            : base(isPlaySound, isLoop, fadeMillis, volume)
        {
            MusicToPlay = musicToPlay;
        }

        public string MusicToPlay { get; private set; }
    }
}
