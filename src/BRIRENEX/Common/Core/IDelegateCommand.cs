namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// A clickable command. IsEnabled decides whether a click runs it, IsActive whether its
    /// object is shown at all; CommandParameter is handed to the command when it runs.
    /// </summary>
    public interface IDelegateCommand : IActiveAware
    {
        bool IsEnabled { get; set; }

        object CommandParameter { get; set; }
    }
}
