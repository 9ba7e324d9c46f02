namespace cyreno.SlotsClub.Common.U3D.SoundFX
{
    /// <summary>
    /// Holds one lobby sound key, Default, whose value is the string "0".
    /// </summary>
    public static class LobbySoundType
    {
        public const string Default = "0";
    }
}
