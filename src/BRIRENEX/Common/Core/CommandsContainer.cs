using System.Collections.Generic;

namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// A view model's commands by name.
    /// </summary>
    public class CommandsContainer : Dictionary<string, IDelegateCommand>
    {
    }
}
