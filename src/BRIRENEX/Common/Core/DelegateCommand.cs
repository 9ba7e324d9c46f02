using System;

namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// A command on a clickable object. The input camera (BMFBaseCamera) sends the object OnPress
    /// and OnClick; the press and release reach OnInput, as does InputContinues each frame while
    /// held and None each frame while idle. A click runs the command if IsEnabled.
    /// </summary>
    public class DelegateCommand : MonoBehaviorBase, IDelegateCommand
    {
        private Action<object> _execute;
        private bool _isEnabled = true;
        private bool _isPressed;

        public event EventHandler IsActiveChanged;

        #region IDelegateCommand

        public virtual bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        /// <summary>
        /// Shows or hides the command's object.
        /// </summary>
        public bool IsActive
        {
            get { return gameObject.activeSelf; }
            set
            {
                if (gameObject.activeSelf == value)
                {
                    return;
                }

                gameObject.SetActive(value);

                var handler = IsActiveChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public object CommandParameter { get; set; }

        #endregion

        /// <summary>
        /// True from a press made while enabled until the release.
        /// </summary>
        protected bool IsDownInputEnabled { get; private set; }

        /// <summary>
        /// Sets what a click runs; it receives CommandParameter.
        /// </summary>
        public void Init(Action<object> execute)
        {
            _execute = execute;
        }

        protected virtual void OnInput(InputState type)
        {
            switch (type)
            {
                case InputState.InputDown:
                    IsDownInputEnabled = IsEnabled;
                    break;
                case InputState.InputUp:
                case InputState.None:
                    IsDownInputEnabled = false;
                    break;
            }
        }

        #region Unity messages

        private void Update()
        {
            OnInput(_isPressed ? InputState.InputContinues : InputState.None);
        }

        private void OnPress(bool isPressed)
        {
            _isPressed = isPressed;
            OnInput(isPressed ? InputState.InputDown : InputState.InputUp);
        }

        private void OnClick()
        {
            if (IsEnabled && _execute != null)
            {
                _execute(CommandParameter);
            }
        }

        #endregion
    }
}
