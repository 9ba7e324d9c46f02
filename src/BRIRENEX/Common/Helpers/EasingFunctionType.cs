namespace BRIRENEX.Common.Helpers
{
    public enum EasingFunctionType
    {
        Linear,
        ExponentialOut
    }
}
