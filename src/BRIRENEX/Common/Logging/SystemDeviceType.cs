namespace BRIRENEX.Common.Logging
{
    /// <summary>
    /// The kind of device, by the names of Unity's DeviceType (parsed from its text).
    /// </summary>
    public enum SystemDeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }
}
