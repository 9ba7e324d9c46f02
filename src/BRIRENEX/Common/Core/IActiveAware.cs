/*
 * Contract for an object with a settable active flag and a change event.
 */
using System;

namespace BRIRENEX.Common.Core
{
    public interface IActiveAware
    {
        event EventHandler IsActiveChanged;

        bool IsActive { get; set; }
    }
}
