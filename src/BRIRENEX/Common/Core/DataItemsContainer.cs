using System.Collections.Generic;

namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// A view model's data items by name.
    /// </summary>
    public class DataItemsContainer : Dictionary<string, object>
    {
    }
}
