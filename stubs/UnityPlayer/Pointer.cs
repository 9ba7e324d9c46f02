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
    /// for on the object, then up its parents, as the event system does. Only an object that the hit
    /// tests reach is pressed, and a release clicks it only if they still reach it then.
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

        /// <summary>
        /// Whether the hit tests reach the object: a UI element (the event system's graphic raycast),
        /// or an object with an enabled collider (3D for the input camera's ray, 2D for the event
        /// system's physics raycast). Where it is is not asked: the tables' scenes are not all drawn
        /// to the scale of the one camera (the slot machines' are in pixels).
        /// </summary>
        public static bool Hits(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }

            if (target.transform is RectTransform)
            {
                return true;
            }

            return target.GetComponents<Collider>().Any(c => c.enabled) || target.GetComponents<Collider2D>().Any(c => c.enabled);
        }

        /// <summary>
        /// Where on the screen a camera that renders the object's layer shows it (its collider's
        /// centre, else its position), the camera drawn on top first; null when no camera has it in
        /// view.
        /// </summary>
        public static Vector3? ScreenPoint(GameObject target)
        {
            Collider collider = target.GetComponent<Collider>();
            Vector3 position = collider != null ? collider.bounds.center : target.transform.position;

            foreach (Camera camera in UnityEngine.Object.FindObjectsOfType<Camera>().OrderByDescending(c => c.depth))
            {
                Vector3 viewport = camera.WorldToViewportPoint(position);

                if (camera.enabled && (camera.cullingMask & (1 << target.layer)) != 0
                    && viewport.x >= 0f && viewport.x <= 1f && viewport.y >= 0f && viewport.y <= 1f)
                {
                    return camera.ViewportToScreenPoint(viewport);
                }
            }

            return null;
        }

        /// <summary>
        /// Presses the object if the hit tests reach it; false when they do not.
        /// </summary>
        public static bool Press(GameObject target)
        {
            if (!Hits(target))
            {
                return false;
            }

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
            return true;
        }

        public static void Release(GameObject target)
        {
            PointerEventData eventData = _eventData ?? new PointerEventData(UnityEngine.Object.FindObjectOfType<EventSystem>());

            if (target == null)
            {
                return;
            }

            target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            bool hit = Hits(target);

            if (hit)
            {
                if (target != _selected)
                {
                    _selected = target;
                    target.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
                }

                target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }

            Execute<IPointerUpHandler>(Handler<IPointerUpHandler>(target), h => h.OnPointerUp(eventData));

            GameObject clickHandler = Handler<IPointerClickHandler>(target);

            if (hit && clickHandler != null && clickHandler == _pressed)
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
