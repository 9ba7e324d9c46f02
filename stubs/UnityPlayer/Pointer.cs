// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityPlayer
{
    /// <summary>
    /// A touch on one object, delivered as the game's input camera (BMFBaseCamera) and Unity's
    /// event system deliver it: on press OnPress(true) by SendMessage and the pointer enter and
    /// down handlers; on release OnPress(false), OnSelect(true), OnClick, then the pointer up,
    /// click and exit handlers (a Button's onClick runs from its click handler). A handler is looked
    /// for on the object, then up its parents, as the event system does.
    /// </summary>
    public static class Pointer
    {
        private static GameObject _selected;
        private static GameObject _pressed;
        private static PointerEventData _eventData;

        /// <summary>
        /// Forgets the selection and the press (a new player).
        /// </summary>
        public static void Reset()
        {
            _selected = null;
            _pressed = null;
            _eventData = null;
        }

        public static void Press(GameObject target)
        {
            _eventData = new PointerEventData(UnityEngine.Object.FindObjectOfType<EventSystem>());
            _eventData.position = Vector2.zero;

            Execute<IPointerEnterHandler>(Handler<IPointerEnterHandler>(target), h => h.OnPointerEnter(_eventData));

            target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);

            if (target != _selected && _selected != null)
            {
                _selected.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
                _selected = null;
            }

            GameObject pressed = Handler<IPointerDownHandler>(target);
            Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(_eventData));
            _pressed = pressed ?? Handler<IPointerClickHandler>(target);
        }

        public static void Release(GameObject target)
        {
            PointerEventData eventData = _eventData ?? new PointerEventData(UnityEngine.Object.FindObjectOfType<EventSystem>());

            if (target == null)
            {
                return;
            }

            target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);

            if (target != _selected)
            {
                _selected = target;
                target.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            }

            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

            Execute<IPointerUpHandler>(Handler<IPointerUpHandler>(target), h => h.OnPointerUp(eventData));

            GameObject clickHandler = Handler<IPointerClickHandler>(target);

            if (clickHandler != null && clickHandler == _pressed)
            {
                Execute<IPointerClickHandler>(clickHandler, h => h.OnPointerClick(eventData));
            }

            Execute<IPointerExitHandler>(Handler<IPointerExitHandler>(target), h => h.OnPointerExit(eventData));
            _pressed = null;
            _eventData = null;
        }

        /// <summary>
        /// The object that handles T: the target or its nearest parent with an enabled handler.
        /// </summary>
        private static GameObject Handler<T>(GameObject target) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Any())
                {
                    return t.gameObject;
                }
            }

            return null;
        }

        private static void Execute<T>(GameObject target, Action<T> call) where T : class
        {
            if (target == null)
            {
                return;
            }

            foreach (T handler in Handlers<T>(target).ToList())
            {
                call(handler);
            }
        }

        private static IEnumerable<T> Handlers<T>(GameObject target) where T : class
        {
            if (target == null || !target.activeInHierarchy)
            {
                yield break;
            }

            foreach (Component component in target.GetComponents<Component>())
            {
                var behaviour = component as Behaviour;
                var handler = component as T;

                if (handler != null && (behaviour == null || behaviour.isActiveAndEnabled))
                {
                    yield return handler;
                }
            }
        }
    }
}
