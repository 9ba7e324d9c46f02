using cyreno.SlotsClub.Common.U3D.CommonBase.Sound;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads
{
    /// <summary>
    /// Not a BaseInGamePayload; carries a music type string and a CustomAudioSource reference.
    /// </summary>
    public class LobbyChangeMusicPayload
    {
        public LobbyChangeMusicPayload(string lobbyMusicType, CustomAudioSource audioSource)
        {
            LobbyMusicType = lobbyMusicType;
            AudioSource = audioSource;
        }

        public string LobbyMusicType { get; private set; }

        public CustomAudioSource AudioSource { get; private set; }
    }
}
