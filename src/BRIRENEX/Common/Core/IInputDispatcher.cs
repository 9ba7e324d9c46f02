namespace BRIRENEX.Common.Core
{
    public interface IInputDispatcher
    {
        void AddListener(IInputListener listener);

        void RemoveListener(IInputListener listener);
    }
}
