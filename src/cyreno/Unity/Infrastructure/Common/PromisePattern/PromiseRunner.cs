using UnityEngine;

namespace cyreno.Unity.Infrastructure.Common.PromisePattern
{
    /// <summary>
    /// Hosts the coroutines that wait for Promise's operations. It has no behaviour of its own.
    /// </summary>
    [AddComponentMenu("")]
    public class PromiseRunner : MonoBehaviour
    {
    }
}
