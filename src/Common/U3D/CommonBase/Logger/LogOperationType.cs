/*
 * Categories for log entries, with explicit values; Unknown is 0.
 */
namespace cyreno.SlotsClub.Common.U3D.CommonBase.Logger
{
    public enum LogOperationType
    {
        Unknown = 0,
        AdminPanel = 1,
        Input = 2,
        LoggerOperation = 3,
        Connectivity = 4,
        Facebook = 5,
        Trace = 6,
        Spin = 7,
        ServerRequest = 8,
        ServerRespose = 9,
        DataFileRead = 10,
        ObjectCreation = 11,
        Dialog = 12,
        XmlSerialization = 13,
        Billing = 14,
        Bundles = 15,
        SceneTransition = 16
    }
}
