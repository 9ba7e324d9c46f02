/*
 * View model contract that is disposable and observable, raises property change notifications,
 * exposes data items and commands, and offers BeginInit, EndInit (optionally silent) and Reset.
 */
using System.ComponentModel;

namespace BRIRENEX.Common.Core
{
    public interface IViewModel : System.IDisposable, INotifyPropertyChanged, INotifyPropertyChanging, IObservable
    {
        DataItemsContainer DataItems { get; }

        CommandsContainer Commands { get; }

        void BeginInit();

        void EndInit(bool isSilentUpdate = false);

        void Reset();
    }
}
