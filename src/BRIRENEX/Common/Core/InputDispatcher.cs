using System.Collections.Generic;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// Scene component that reads the pointer each frame and passes it to the registered
    /// listeners (scroll views). It registers itself as IInputDispatcher in Awake; deactivating
    /// its object stops the dispatch.
    /// </summary>
    public class InputDispatcher : MonoBehaviorBase, IInputDispatcher
    {
        private readonly List<IInputListener> _listeners = new List<IInputListener>();
        private IInputListener _capturingListener;
        private Vector2 _lastPosition;
        private bool _isInputDown;

        #region IInputDispatcher

        public void AddListener(IInputListener listener)
        {
            if (!_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        public void RemoveListener(IInputListener listener)
        {
            _listeners.Remove(listener);
            if (_capturingListener == listener)
            {
                _capturingListener = null;
            }
        }

        #endregion

        #region Unity messages

        protected override void Awake()
        {
            base.Awake();
            IocManager.Default.Register<IInputDispatcher>(this);
        }

        protected override void OnDestroy()
        {
            IocManager.Default.Unregister<IInputDispatcher>(this);
            base.OnDestroy();
        }

        private void Update()
        {
            Vector2 position = Input.mousePosition;

            if (Input.GetMouseButtonDown(0))
            {
                _isInputDown = true;
                _capturingListener = null;
                _lastPosition = position;
                foreach (var listener in GetReceivers())
                {
                    if (listener.OnInputBegan(position))
                    {
                        _capturingListener = listener;
                        break;
                    }
                }
            }
            else if (_isInputDown && Input.GetMouseButton(0))
            {
                if (position != _lastPosition)
                {
                    _lastPosition = position;
                    foreach (var listener in GetReceivers())
                    {
                        if (listener.OnInputMoved(position))
                        {
                            _capturingListener = listener;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (var listener in GetReceivers())
                    {
                        listener.OnInputStationary(position);
                    }
                }
            }

            if (_isInputDown && Input.GetMouseButtonUp(0))
            {
                _isInputDown = false;
                foreach (var listener in GetReceivers())
                {
                    listener.OnInputEnded(position);
                }

                _capturingListener = null;
            }
        }

        #endregion

        /// <summary>
        /// The listener that took the touch, or a copy of all listeners, so a listener may remove
        /// itself while it is called.
        /// </summary>
        private IEnumerable<IInputListener> GetReceivers()
        {
            if (_capturingListener != null)
            {
                return new[] { _capturingListener };
            }

            return _listeners.ToArray();
        }
    }
}
