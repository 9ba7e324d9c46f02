namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// Marks a type whose changes can be watched; the change events themselves come from
    /// INotifyPropertyChanged and INotifyPropertyChanging.
    /// </summary>
    public interface IObservable
    {
    }
}
