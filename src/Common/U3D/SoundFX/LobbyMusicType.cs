/*
 * Holds the key string for lobby background music.
 */
namespace cyreno.SlotsClub.Common.U3D.SoundFX
{
    public static class LobbyMusicType
    {
        public const string LobbyBackground = "lobby_background";
    }
}
