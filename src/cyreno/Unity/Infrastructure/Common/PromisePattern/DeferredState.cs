/*
 * Promise states: Pending is the default value 0, followed by Resolved and Rejected.
 */
namespace cyreno.Unity.Infrastructure.Common.PromisePattern
{
    public enum DeferredState
    {
        Pending,
        Resolved,
        Rejected,
    }
}
