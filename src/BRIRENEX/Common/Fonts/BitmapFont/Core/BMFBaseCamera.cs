/*
 * Turns mouse, touch, keyboard and controller input into SendMessage events (OnPress, OnClick,
 * OnDoubleClick, OnDrag, OnDrop, OnHover, OnSelect, OnInput, OnKey, OnScroll, OnTooltip) on the
 * objects that raycasts from the registered cameras hit. Every instance registers in a static list
 * sorted by camera depth, and only the first enabled, active one handles input each frame. Update
 * runs ProcessMouse and ProcessTouches, which set the static CurrentTouch and CurrentCamera and
 * then call ProcessTouch to turn press, drag and release into messages. While something is
 * selected, ProcessOthers adds submit, direction, tab and cancel keys. Hover, selection and
 * reference-counted highlights are static, so all instances share them.
 */
using System.Collections.Generic;
using BRIRENEX.Common.Fonts.BitmapFont.Core;
using UnityEngine;

namespace BRIRENEX.Common.Fonts.BitmapFont.Core
{
    /// <summary>
    /// RequireComponent guarantees the Camera that cachedCamera and Awake fetch; ExecuteInEditMode
    /// also runs Awake in the editor, but Update and FixedUpdate return early unless
    /// Application.isPlaying.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    [ExecuteInEditMode]
    public class BMFBaseCamera : MonoBehaviour
    {
        // These apply to the currently processed touch
        public static Vector2 LastTouchPosition = Vector2.zero;

        /// <summary>
        /// Raycast overwrites this with each camera it tries; the selection setter and the press
        /// handling set it to the camera tied to the object or press.
        /// </summary>
        public static Camera CurrentCamera = null;

        /// <summary>
        /// Finger id for touches, -1, -2 and -3 for mouse buttons 0 to 2, and -100 for submit keys
        /// handled in ProcessOthers.
        /// </summary>
        public static int CurrentTouchId = -1;
        /// <summary>
        /// Non-null only while a press is being dispatched, so objects receiving a message can read
        /// the touch that caused it.
        /// </summary>
        public static MouseOrTouch CurrentTouch = null;

        /// <summary>
        /// True while the selected object has a BMFBaseInput component; ProcessOthers then stops W,
        /// A, S and D from acting as direction keys.
        /// </summary>
        public static bool InputHasFocus;

        /// <summary>
        /// Either cancel key sends Escape through OnKey to the selection and can clear it in
        /// Update; KeyCode.None turns a key off.
        /// </summary>
        public KeyCode CancelKey0 = KeyCode.Escape;

        public KeyCode CancelKey1 = KeyCode.JoystickButton3;

        // Layers that will be affected by events
        public LayerMask EventReceiverMask = -1;

        // Name of the input axis used to move the active (or the last) selection around
        public string HorizontalAxisName = "Horizontal";

        // Radius in pixels within which all hits will be dispatched as clicks rather than drags
        public float MouseClickThreshold = 10.0f;

        /// <summary>
        /// Any value of zero or less makes Raycast use the camera's far clip distance minus its
        /// near clip distance.
        /// </summary>
        public float RangeDistance = -1.0f;

        // Name of the input axis used for scrolling
        public string ScrollAxisName = "Mouse ScrollWheel";

        /// <summary>
        /// When true, moving over the same object keeps a tooltip up, and typed input does not hide
        /// it.
        /// </summary>
        public bool StickyTooltip = true;

        /// <summary>
        /// Submit keys act as a press and release on the selected object, so releasing one yields
        /// OnClick; KeyCode.None turns a key off.
        /// </summary>
        public KeyCode SubmitKey0 = KeyCode.Return;

        public KeyCode SubmitKey1 = KeyCode.JoystickButton0;

        // Tooltip delay in seconds - 0 tooltip delay is valid
        public float TooltipDelay = 1.0f;

        // Radius in pixels within which all hits will be dispatched as clicks rather than drags
        public float TouchClickThreshold = 40.0f;

        /// <summary>
        /// Awake overrides these four device flags on mobile and console platforms.
        /// </summary>
        public bool UseController = true;

        public bool UseKeyboard = true;

        public bool UseMouse = true;

        public bool UseTouch = true;

        // Name of the input axis used to move the active (or the last) selection around
        public string VerticalAxisName = "Vertical";

        /// <summary>
        /// Decides whether a release becomes OnClick: None suppresses it, Always sends it, and
        /// BasedOnDelta sends it only while the total drag stays within the click threshold.
        /// </summary>
        public enum ClickNotification
        {
            None,
            Always,
            BasedOnDelta
        } ;

        /// <summary>
        /// Press state for one pointer: one per mouse button, one per active finger id, and one for
        /// keyboard or controller submit.
        /// </summary>
        public class MouseOrTouch
        {
            // Position delta since last update
            public Vector2 Delta;

            public ClickNotification ClickNotification = ClickNotification.Always;
            /// <summary>
            /// Realtime of the last click on this pointer, used for the 0.25 second double-click
            /// window.
            /// </summary>
            public float ClickTime;
            /// <summary>
            /// Object under the pointer this frame, or FallThrough when the raycast hits nothing.
            /// </summary>
            public GameObject Current;
            public Vector2 Pos;
            /// <summary>
            /// Object that received OnPress(true); null when not pressed.
            /// </summary>
            public GameObject Pressed;
            /// <summary>
            /// Camera current when the press began; later frames restore it so a drag is reported
            /// against the same camera.
            /// </summary>
            public Camera PressedCam;
            /// <summary>
            /// Sum of the per-frame deltas since the press, compared with the click threshold.
            /// </summary>
            public Vector2 TotalDelta;
        }

        /// <summary>
        /// Kept sorted by descending depth, so Raycast and eventHandler try the frontmost camera
        /// first.
        /// </summary>
        private static List<BMFBaseCamera> CameraList = new List<BMFBaseCamera>();
        /// <summary>
        /// Object under the mouse that ProcessMouse has highlighted; cleared when the pointer
        /// leaves it and nothing is held.
        /// </summary>
        private static GameObject _hover;

        /// <summary>
        /// Reference counts per object: OnHover(true) is sent when a count is created at 1, and
        /// OnHover(false) when it drops below 1, so mouse hover and keyboard selection can
        /// highlight one object together.
        /// </summary>
        private static List<Highlighted> Highlightes = new List<Highlighted>();

        /// <summary>
        /// The selectedObject setter sends OnSelect and highlights, while ProcessTouch assigns this
        /// field directly on a release.
        /// </summary>
        private static GameObject _sel;

        // Current press state
        private static MouseOrTouch[] MouseTouch = new MouseOrTouch[3] {new MouseOrTouch(), new MouseOrTouch(), new MouseOrTouch()};

        /// <summary>
        /// Press state shared by both submit keys.
        /// </summary>
        private static MouseOrTouch MouseController = new MouseOrTouch();
        /// <summary>
        /// Realtime before which axis directions are ignored; one static value for all axes.
        /// </summary>
        private static float _nextEvent = 0.0f;
        /// <summary>
        /// Written by every Raycast call, including misses.
        /// </summary>
        public static RaycastHit LastHit;

        // Object that receives events when the raycast hits nothing
        public static GameObject FallThrough;

        /// <summary>
        /// Filled lazily by cachedCamera.
        /// </summary>
        private Camera _cam;
        /// <summary>
        /// Set only in the Windows and macOS editors, which lets the mouse stand in for touch.
        /// </summary>
        private bool _isEditor;
        private GameObject _tooltip;
        /// <summary>
        /// Realtime at which the hovered object's tooltip should appear; 0 means none is pending.
        /// </summary>
        private float _tooltipTime;

        // All of the active touches
        private Dictionary<int, MouseOrTouch> _touches = new Dictionary<int, MouseOrTouch>();

        /// <summary>
        /// Only the instance eventHandler returns dispatches input, so several cameras never send
        /// the same event twice.
        /// </summary>
        private bool handlesEvents { get { return eventHandler == this; } }

        public Camera cachedCamera
        {
            get
            {
                // Fetches the Camera on first use and caches it in _cam.
                return _cam ?? (_cam = GetComponent<Camera>());
            }
        }

        /// <summary>
        /// Set in ProcessMouse; touches never change it.
        /// </summary>
        public static GameObject hoveredObject
        {
            get
            {
                return _hover;
            }
        }

        /// <summary>
        /// On change, the old selection is notified and unhighlighted before the new one is stored,
        /// highlighted and notified.
        /// </summary>
        public static GameObject selectedObject
        {
            get
            {
                return _sel;
            }
            set
            {
                // Assigning the current selection again sends nothing.
                if (_sel != value)
                {
                    if (_sel != null)
                    {
                        // If no registered camera renders the object's layer, the object gets no
                        // OnSelect and its highlight is left as is.
                        BMFBaseCamera cam = FindCameraForLayer(_sel.layer);

                        if (cam != null)
                        {
                            CurrentCamera = cam._cam;
                            _sel.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);

                            if (cam.UseController || cam.UseKeyboard)
                            {
                                Highlight(_sel, false);
                            }
                        }
                    }

                    _sel = value;

                    if (_sel != null)
                    {
                        BMFBaseCamera cam = FindCameraForLayer(_sel.layer);

                        if (cam != null)
                        {
                            CurrentCamera = cam._cam;

                            if (cam.UseController || cam.UseKeyboard)
                            {
                                Highlight(_sel, true);
                            }

                            _sel.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
        }

        // Convenience function that returns the main camera.
        public static Camera mainCamera
        {
            // Camera of the instance that currently handles events, or null if none is enabled and
            // active.
            get
            {
                BMFBaseCamera ev = eventHandler;
                return ev != null ? ev.cachedCamera : null;
            }
        }

        /// <summary>
        /// Walks the depth-sorted list and returns the first enabled instance whose GameObject is
        /// active in the hierarchy, skipping destroyed entries.
        /// </summary>
        public static BMFBaseCamera eventHandler
        {
            get
            {
                for (int i = 0; i < CameraList.Count; ++i)
                {
                    BMFBaseCamera cam = CameraList[i];
                    if (cam == null) continue;
                    if (!cam.enabled || !cam.gameObject.activeInHierarchy) continue;

                    return cam;
                }
                return null;
            }
        }

        /// <summary>
        /// The highlight list is static and so is not reset along with instances; it is emptied on
        /// quit.
        /// </summary>
        private void OnApplicationQuit()
        {
            Highlightes.Clear();
        }

        /// <summary>
        /// Sorts by descending depth: for depths 0 and 5, a=0 and b=5 returns 1, so the depth 5
        /// camera comes first.
        /// </summary>
        private static int CompareFunc(BMFBaseCamera a, BMFBaseCamera b)
        {
            if (a.cachedCamera.depth < b.cachedCamera.depth) return 1;
            if (a.cachedCamera.depth > b.cachedCamera.depth) return -1;
            return 0;
        }

        /// <summary>
        /// Tries the enabled cameras in depth order; the first one whose viewport contains the
        /// point and whose ray hits a collider on a layer in both its culling mask and
        /// EventReceiverMask wins, with the result in hit. On a miss, CurrentCamera is left at the
        /// last camera tried.
        /// </summary>
        private static bool Raycast(Vector3 inPos, ref RaycastHit hit)
        {
            for (int i = 0; i < CameraList.Count; ++i)
            {
                BMFBaseCamera bmfCamera = CameraList[i];
                if (!bmfCamera.enabled || !bmfCamera.gameObject.activeInHierarchy) continue;

                CurrentCamera = bmfCamera.cachedCamera;

                // Get a point on the screen
                Vector3 pos = CurrentCamera.ScreenToViewportPoint(inPos);

                // Points outside a camera's rect are skipped: for a camera covering the left half
                // of a 1920 pixel wide screen, x = 1200 gives viewport x = 1.25.
                if (((pos.x >= 0.0) && (pos.x <= 1.0)) && ((pos.y >= 0.0) && (pos.y <= 1.0)))
                {
                    Ray ray = CurrentCamera.ScreenPointToRay(inPos);
                    int mask = CurrentCamera.cullingMask & bmfCamera.EventReceiverMask;
                    // With near 0.3 and far 1000, the ray length is 999.7.
                    float dist = (bmfCamera.RangeDistance > 0.0f) ? bmfCamera.RangeDistance : CurrentCamera.farClipPlane - CurrentCamera.nearClipPlane;

                    if (Physics.Raycast(ray, out hit, dist, mask))
                        return true;
                }
            }
            return false;
        }

        // Helper function that returns the camera that will process events
        public static BMFBaseCamera FindCameraForLayer(int layer)
        {
            // Returns the first camera in depth order whose culling mask includes the layer (layer
            // 8 gives mask 256); unlike eventHandler, disabled cameras are not skipped.
            var layerMask = 1 << layer;
            for (int i = 0; i < CameraList.Count; ++i)
            {
                BMFBaseCamera cam = CameraList[i];
                Camera cachedCamera = cam.cachedCamera;

                if (cachedCamera != null && (cachedCamera.cullingMask & layerMask) != 0)
                {
                    return cam;
                }
            }
            return null;
        }

        // Check key directions
        private static int GetDirection(KeyCode up, KeyCode down)
        {
            // Up is checked first, so pressing both keys in one frame gives 1.
            if (Input.GetKeyDown(up)) return 1;
            if (Input.GetKeyDown(down)) return -1;
            return 0;
        }

        /// <summary>
        /// Same as the two-key form, with two alternative keys for each direction.
        /// </summary>
        private static int GetDirection(KeyCode up0, KeyCode up1, KeyCode down0, KeyCode down1)
        {
            if (Input.GetKeyDown(up0) || Input.GetKeyDown(up1)) return 1;
            return (Input.GetKeyDown(down0) || Input.GetKeyDown(down1)) ? -1 : 0;
        }

        /// <summary>
        /// Treats an analog axis as digital: beyond plus or minus 0.75 it returns a direction and
        /// blocks further axis events for 0.25 seconds of realtime. Because _nextEvent is shared, a
        /// horizontal event also mutes the vertical axis during that time.
        /// </summary>
        private static int GetDirection(string axis)
        {
            float time = Time.realtimeSinceStartup;

            if (_nextEvent < time)
            {
                float val = Input.GetAxis(axis);

                if (val > 0.75f)
                {
                    _nextEvent = time + 0.25f;
                    return 1;
                }

                if (val < -0.75f)
                {
                    _nextEvent = time + 0.25f;
                    return -1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Linear search of the reference-counted highlight list.
        /// </summary>
        public static bool IsHighlighted(GameObject go)
        {
            var i = Highlightes.Count;

            while (i > 0)
            {
                if (Highlightes[--i].Go == go) return true;
            }

            return false;
        }

        /// <summary>
        /// Raising the count on an object already in the list or lowering it above 1 sends nothing.
        /// Hovering sets 1 and sends OnHover(true); a keyboard selection raises it to 2; leaving
        /// with the mouse drops it to 1 silently; deselecting drops it to 0 and sends
        /// OnHover(false). Un-highlighting an object that is not in the list does nothing.
        /// </summary>
        private static void Highlight(GameObject go, bool highlighted)
        {
            if (go == null) return;

            var i = Highlightes.Count;

            while (i > 0)
            {
                var highlighted2 = Highlightes[--i];

                // Entries whose object has been destroyed compare equal to null and are pruned
                // during the scan.
                if ((highlighted2 == null) || (highlighted2.Go == null))
                {
                    Highlightes.RemoveAt(i);
                    continue;
                }

                if (highlighted2.Go == go)
                {
                    if (highlighted)
                    {
                        ++highlighted2.Counter;
                    }
                    else
                    {
                        if (--highlighted2.Counter < 1)
                        {
                            Highlightes.Remove(highlighted2);
                            go.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    return;
                }
            }

            if (highlighted)
            {
                Highlightes.Add(new Highlighted { Go = go, Counter = 1 });
                go.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// Creates state on the first sight of a finger id; it lives until RemoveTouch runs on end
        /// or cancel.
        /// </summary>
        private MouseOrTouch GetTouch(int id)
        {
            MouseOrTouch mouseOrTouch;

            if (!_touches.TryGetValue(id, out mouseOrTouch))
            {
                mouseOrTouch = new MouseOrTouch();

                _touches.Add(id, mouseOrTouch);
            }

            return mouseOrTouch;
        }

        private void RemoveTouch(int id)
        {
            _touches.Remove(id);
        }

        /// <summary>
        /// Applies the platform overrides, seeds the mouse position so the first ProcessMouse delta
        /// is zero, and registers the instance in depth order.
        /// </summary>
        private void Awake()
        {
            if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer))
            {
                UseMouse = false;
                UseTouch = true;
                UseKeyboard = false;
                UseController = false;
            }
            else if ((Application.platform == RuntimePlatform.XBOX360) || (Application.platform == RuntimePlatform.PS3))
            {
                UseMouse = false;
                UseTouch = false;
                UseKeyboard = false;
                UseController = true;
            }
            else if ((Application.platform == RuntimePlatform.WindowsEditor) || (Application.platform == RuntimePlatform.OSXEditor))
            {
                _isEditor = true;
            }

            MouseTouch[0].Pos.x = Input.mousePosition.x;
            MouseTouch[0].Pos.y = Input.mousePosition.y;
            LastTouchPosition = MouseTouch[0].Pos;
            CameraList.Add(this);
            // The list is sorted again on every add because depth decides priority.
            CameraList.Sort(CompareFunc);

            // A mask of -1 means every layer; it is narrowed to the camera's own culling mask.
            if (EventReceiverMask == -1)
            {
                EventReceiverMask = GetComponent<Camera>().cullingMask;
            }
        }

        private void OnDestroy()
        {
            // Only destruction unregisters; disabled instances stay listed and are skipped by the
            // enabled checks.
            CameraList.Remove(this);
        }

        private void FixedUpdate()
        {
            // At the physics rate, the handling camera raycasts the mouse position and stores the
            // result as Current for all three buttons, which covers frames where ProcessMouse
            // skips its own raycast.
            if ((UseMouse) && (Application.isPlaying) && (handlesEvents))
            {
                GameObject current = Raycast(Input.mousePosition, ref LastHit) ? LastHit.collider.gameObject : FallThrough;

                for (int i = 0; i < 3; ++i)
                {
                    MouseTouch[i].Current = current;
                }
            }
        }

        private void Update()
        {
            // Runs in order: mouse, touches, cancel, text input and keys for the selection, then
            // scroll and tooltip timing.
            if ((!Application.isPlaying) || (!handlesEvents)) return;

            // In the editor, UseTouch alone still routes the mouse through ProcessMouse, so touch
            // interfaces respond to the mouse.
            if ((UseMouse) || ((UseTouch) && (_isEditor)))
            {
                ProcessMouse();
            }

            if (UseTouch)
            {
                ProcessTouches();
            }

            // Because of how the condition is grouped, cancel key 0 clears the selection only when
            // the mouse is enabled and something is selected, while cancel key 1 clears it
            // whenever pressed.
            if (((UseMouse) && (_sel != null) && ((CancelKey0 != KeyCode.None) && (Input.GetKeyDown(CancelKey0)))) || ((CancelKey1 != KeyCode.None) && (Input.GetKeyDown(CancelKey1))))
            {
                selectedObject = null;
            }

            if (_sel != null)
            {
                string inputString = Input.inputString;
                if ((UseKeyboard) && (Input.GetKeyDown(KeyCode.Delete)))
                {
                    // Delete is appended as a backspace character, so OnInput receivers can handle
                    // it like Backspace.
                    inputString += "\b";
                }

                if (inputString.Length > 0)
                {
                    if ((!StickyTooltip) && (_tooltip != null))
                    {
                        ShowTooltip(false);
                    }
                    _sel.SendMessage("OnInput", inputString, SendMessageOptions.DontRequireReceiver);
                }

                // Needs a selection, since every key message in ProcessOthers goes to _sel.
                ProcessOthers();
            }
            else
            {
                InputHasFocus = false;
            }

            // If the mouse, scroll with the little wheel
            if ((UseMouse) && (_hover != null))
            {
                // Get the raw mouse scroll value
                var scroll = Input.GetAxis(ScrollAxisName);

                // If the wheel was used, send it
                if (scroll != 0.0f)
                {
                    _hover.SendMessage("OnScroll", scroll, SendMessageOptions.DontRequireReceiver);
                }
                 
                // Once the delay set in ProcessMouse has passed, the hovered object becomes the
                // tooltip; ShowTooltip resets the timer to 0, so this fires once.
                if ((_tooltipTime != 0) && (_tooltipTime < Time.realtimeSinceStartup))
                {
                    _tooltip = _hover;
                    ShowTooltip(true);
                }
            }
        }

        private void ProcessMouse()
        {
            // The mouse is raycast here only when time scale is below 0.9 or a button is held or
            // released this frame; otherwise Current comes from FixedUpdate.
            var highlightEnableing = Time.timeScale < 0.9f;

            if (!highlightEnableing)
            {
                for (var i = 0; i < 3; i++)
                {
                    if ((Input.GetMouseButton(i)) || (Input.GetMouseButtonUp(i)))
                    {
                        highlightEnableing = true;
                        break;
                    }
                }
            }

            MouseTouch[0].Pos = Input.mousePosition;
            // Moving from (100, 200) to (103, 196) gives a delta of (3, -4); LastTouchPosition is
            // also written by touches.
            MouseTouch[0].Delta = MouseTouch[0].Pos - LastTouchPosition;

            // True only when the pointer moved this frame, so a still pointer leaves the tooltip
            // timer alone.
            bool considerHit = MouseTouch[0].Pos != LastTouchPosition;
            LastTouchPosition = MouseTouch[0].Pos;

            if (highlightEnableing)
            {
                MouseTouch[0].Current = Raycast(Input.mousePosition, ref LastHit) ? LastHit.collider.gameObject : FallThrough;
            }

            // Copy the first press to all remaining presses
            for (var i = 1; i < 3; ++i)
            {
                // All buttons share one position and delta but keep separate Pressed state.
                MouseTouch[i].Pos = MouseTouch[0].Pos;
                MouseTouch[i].Delta = MouseTouch[0].Delta;
                MouseTouch[i].Current = MouseTouch[0].Current;
            }

            // Press/Hold.
            var hold = false;

            // Any held button counts as a hold, which cancels a pending tooltip and freezes the
            // hover.
            for (var i = 0; i < 3; i++)
            {
                if (Input.GetMouseButton(i))
                {
                    hold = true;
                    break;
                }
            }

            if (hold)
            {
                _tooltipTime = 0.0f;
            }
            else if (considerHit)
            {
                // When not held and moved, the delay is restarted if a tooltip is pending, or a
                // shown tooltip is hidden, unless it is sticky and the pointer is still on the
                // same object.
                if ((!StickyTooltip) || (_hover != MouseTouch[0].Current))
                {
                    if (_tooltipTime != 0)
                    {
                        _tooltipTime = Time.realtimeSinceStartup + TooltipDelay;
                    }
                    else if (_tooltip != null)
                    {
                        ShowTooltip(false);
                    }
                }
            }

            // If the hovered object has changed, care needs to be taken
            if ((!hold) && (_hover != null) && (_hover != MouseTouch[0].Current))
            {
                // Hover is dropped only when nothing is held, so a drag keeps the highlight on the
                // object it started from.
                if (_tooltip != null)
                {
                    ShowTooltip(false);
                }
                Highlight(_hover, false);
                _hover = null;
            }

            // Process the events from all 3 presses
            for (var i = 0; i < 3; i++)
            {
                bool pressed = Input.GetMouseButtonDown(i);
                bool unpressed = Input.GetMouseButtonUp(i);

                CurrentTouch = MouseTouch[i];
                // Button 0 becomes id -1, button 1 becomes -2, button 2 becomes -3.
                CurrentTouchId = -1 - i;

                if (pressed)
                {
                    // A new press remembers its camera; while the press lasts, later frames
                    // restore it.
                    CurrentTouch.PressedCam = CurrentCamera;
                }
                else if (CurrentTouch.Pressed != null)
                {
                    CurrentCamera = CurrentTouch.PressedCam;
                }

                ProcessTouch(pressed, unpressed);
            }

            CurrentTouch = null;

            // If the hovered object has changed but wasn't set by the touch method, set it now.
            if ((!hold) && (_hover != MouseTouch[0].Current))
            {
                // A new hover restarts the tooltip delay and takes one highlight reference.
                _tooltipTime = Time.realtimeSinceStartup + TooltipDelay;
                _hover = MouseTouch[0].Current;
                Highlight(_hover, true);
            }
        }

        private void ProcessTouches()
        {
            // Every finger is raycast every frame; a new touch has zero delta, and ended or
            // canceled touches are removed, so a reused finger id starts fresh.
            for (var i = 0; i < Input.touchCount; ++i)
            {
                var input = Input.GetTouch(i);
                CurrentTouchId = input.fingerId;
                CurrentTouch = GetTouch(CurrentTouchId);
                bool pressed = input.phase == TouchPhase.Began;
                bool unpressed = (input.phase == TouchPhase.Canceled) || (input.phase == TouchPhase.Ended);
                CurrentTouch.Delta = pressed ? Vector2.zero : input.position - CurrentTouch.Pos;
                CurrentTouch.Pos = input.position;
                CurrentTouch.Current = Raycast(CurrentTouch.Pos, ref LastHit) ? LastHit.collider.gameObject : FallThrough;
                LastTouchPosition = CurrentTouch.Pos;

                if (pressed)
                {
                    CurrentTouch.PressedCam = CurrentCamera;
                }
                else if (CurrentTouch.Pressed != null)
                {
                    CurrentCamera = CurrentTouch.PressedCam;
                }

                ProcessTouch(pressed, unpressed);

                if (unpressed)
                {
                    RemoveTouch(CurrentTouchId);
                }

                CurrentTouch = null;
            }
        }

        private void ProcessOthers()
        {
            // Submit presses are dispatched under id -100 with their own state.
            CurrentTouchId = -100;
            CurrentTouch = MouseController;

            InputHasFocus = (_sel != null) && ((_sel.GetComponent<BMFBaseInput>() != null));

            // Submit key also selects the currently highlighted object
            bool pressed = ((SubmitKey0 != KeyCode.None) && (Input.GetKeyDown(SubmitKey0))) || ((SubmitKey1 != KeyCode.None) && (Input.GetKeyDown(SubmitKey1)));
            // Setting Current to the selection makes a submit release count as a click on it.
            bool unpressed = ((SubmitKey0 != KeyCode.None) && (Input.GetKeyUp(SubmitKey0))) || ((SubmitKey1 != KeyCode.None) && (Input.GetKeyUp(SubmitKey1)));

            if (pressed || unpressed)
            {
                CurrentTouch.Current = _sel;
                ProcessTouch(pressed, unpressed);
            }

            // Direction keys and controller axes move the selection
            int vertical = 0;
            // With input focus only the arrows count, so W, A, S and D are left as text; otherwise
            // they count as directions too.
            int horizontal = 0;

            if (UseKeyboard)
            {
                if (InputHasFocus)
                {
                    vertical += GetDirection(KeyCode.UpArrow, KeyCode.DownArrow);
                    horizontal += GetDirection(KeyCode.RightArrow, KeyCode.LeftArrow);
                }
                else
                {
                    vertical += GetDirection(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
                    horizontal += GetDirection(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
                }
            }

            if (UseController)
            {
                if (!string.IsNullOrEmpty(VerticalAxisName))
                {
                    // Keyboard and axis in the same direction sum to 2 but still yield one OnKey,
                    // picked by sign.
                    vertical += GetDirection(VerticalAxisName);
                }

                if (!string.IsNullOrEmpty(HorizontalAxisName))
                {
                    horizontal += GetDirection(HorizontalAxisName);
                }
            }

            if (vertical != 0)
            {
                // At most one vertical and one horizontal OnKey per frame, sent as arrow key
                // codes.
                _sel.SendMessage("OnKey", vertical > 0 ? KeyCode.UpArrow : KeyCode.DownArrow, SendMessageOptions.DontRequireReceiver);
            }

            if (horizontal != 0)
            {
                _sel.SendMessage("OnKey", horizontal > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow, SendMessageOptions.DontRequireReceiver);
            }

            // Tab key is passed on to the selected object
            if ((UseKeyboard) && (Input.GetKeyDown(KeyCode.Tab)))
            {
                _sel.SendMessage("OnKey", KeyCode.Tab, SendMessageOptions.DontRequireReceiver);
            }

            // Cancel keys are passed on to the selected object as Escape
            if ((CancelKey0 != KeyCode.None) && (Input.GetKeyDown(CancelKey0)))
            {
                // Both cancel keys arrive as Escape; pressing both in one frame sends it twice.
                _sel.SendMessage("OnKey", KeyCode.Escape, SendMessageOptions.DontRequireReceiver);
            }

            if ((CancelKey1 != KeyCode.None) && (Input.GetKeyDown(CancelKey1)))
            {
                _sel.SendMessage("OnKey", KeyCode.Escape, SendMessageOptions.DontRequireReceiver);
            }

            CurrentTouch = null;
        }

        // Sends out the press message to the selected object.
        private void ProcessTouch(bool pressed, bool unpressed)
        {
            // Send out the press message
            if (pressed)
            {
                // Handles CurrentTouch in three steps: press, then drag, then release; a press and
                // release in one frame run both. A press hides any tooltip, records Pressed,
                // resets ClickNotification to Always and TotalDelta to zero, and clears the
                // selection when the pressed object is not selected.
                if (_tooltip != null)
                {
                    ShowTooltip(false);
                }
                CurrentTouch.Pressed = CurrentTouch.Current;
                CurrentTouch.ClickNotification = ClickNotification.Always;
                CurrentTouch.TotalDelta = Vector2.zero;

                if (CurrentTouch.Pressed != null)
                {
                    CurrentTouch.Pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                }

                // If the pressed object is no longer selected, unselect the current selection
                if (CurrentTouch.Pressed != _sel)
                {
                    if (_tooltip != null)
                    {
                        ShowTooltip(false);
                    }
                    selectedObject = null;
                }
            }
            else if ((CurrentTouch.Pressed != null) && (CurrentTouch.Delta.magnitude != 0.0f))
            {
                // A drag needs a pressed object and nonzero movement, and OnDrag gets this frame's
                // delta rather than the total.
                if (_tooltip != null)
                {
                    ShowTooltip(false);
                }
                // Keep track of the total movement
                CurrentTouch.TotalDelta += CurrentTouch.Delta;
                bool dragged = CurrentTouch.ClickNotification == ClickNotification.None;

                CurrentTouch.Pressed.SendMessage("OnDrag", CurrentTouch.Delta, SendMessageOptions.DontRequireReceiver);

                if (dragged)
                {
                    CurrentTouch.ClickNotification = ClickNotification.None;
                }
                else if (CurrentTouch.ClickNotification == ClickNotification.BasedOnDelta)
                {
                    // Touches use the larger of TouchClickThreshold and a tenth of the screen
                    // height: on a 1080 pixel screen that is max(40, 108) = 108 pixels; mouse
                    // button 0 uses MouseClickThreshold.
                    float threshold = (CurrentTouch != MouseTouch[0]) ? Mathf.Max(TouchClickThreshold, Screen.height * 0.1f) : MouseClickThreshold;

                    if (CurrentTouch.TotalDelta.magnitude > threshold)
                    {
                        CurrentTouch.ClickNotification = ClickNotification.None;
                    }
                }
            }

            // If the touch should consider clicks, send out a click notification (information event)
            if (unpressed)
            {
                // On release the pressed object gets OnPress(false), and OnHover(true) again if
                // the mouse is still over it.
                if (_tooltip != null)
                {
                    ShowTooltip(false);
                }

                if (CurrentTouch.Pressed != null)
                {
                    CurrentTouch.Pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);

                    if ((UseMouse) && (CurrentTouch.Pressed == _hover))
                    {
                        CurrentTouch.Pressed.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
                    }

                    // Releasing over the pressed object selects it. The press already cleared any
                    // other selection, so _sel is null or this object, and OnSelect(true) goes out
                    // only when it is new; no highlight is added here.
                    if (CurrentTouch.Pressed == CurrentTouch.Current)
                    {
                        if (CurrentTouch.Pressed != _sel)
                        {
                            _sel = CurrentTouch.Pressed;
                            CurrentTouch.Pressed.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            _sel = CurrentTouch.Pressed;
                        }

                        if (CurrentTouch.ClickNotification != ClickNotification.None)
                        {
                            var time = Time.realtimeSinceStartup;

                            CurrentTouch.Pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                            // Clicks at 10.0 and 10.2 seconds: 10.0 + 0.25 > 10.2, so the second
                            // sends OnClick then OnDoubleClick.
                            if (CurrentTouch.ClickTime + 0.25f > time)
                            {
                                CurrentTouch.Pressed.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
                            }

                            CurrentTouch.ClickTime = time;
                        }
                    }
                    else if (CurrentTouch.Current != null)
                    {
                        // Releasing over another object sends it OnDrop with the pressed object;
                        // releasing over nothing sends no drop.
                        CurrentTouch.Current.SendMessage("OnDrop", CurrentTouch.Pressed, SendMessageOptions.DontRequireReceiver);
                    }
                }

                CurrentTouch.Pressed = null;
            }
        }

        /// <summary>
        /// Cancels any pending delay and sends OnTooltip to the current tooltip object; hiding also
        /// forgets that object.
        /// </summary>
        public void ShowTooltip(bool val)
        {
            _tooltipTime = 0.0f;

            if (_tooltip != null)
            {
                _tooltip.SendMessage("OnTooltip", val, SendMessageOptions.DontRequireReceiver);
            }

            if (val)
            {
                return;
            }

            _tooltip = null;
        }

        // Highlighted object class
        private class Highlighted
        {
            /// <summary>
            /// Number of active highlight requests for Go; the entry is removed when it drops below
            /// 1.
            /// </summary>
            public int Counter = 0;
            public GameObject Go = null;
        }
    }
}
