/*
 * Drives the admin button and the panel that slides out beside it. Awake subscribes to login and
 * close messages, sets AdminParent's visibility from the debug configuration and loads a
 * resolution text asset, and Start caches the panel's BaseAdminModule. OpenPanel flips _isOpen and
 * starts two MovePanel coroutines that slide this object and the panel to new anchored x positions
 * over MovementTime, and it deactivates the input dispatcher's GameObject while the panel is open.
 * Update turns digit key presses into the game manager's CurrentCheatNumber, and OnGUI draws build
 * labels plus a button that starts HideAdmin. Start must have run before OpenPanel, because
 * OpenPanel reads _panelAdminModule.
 */
using System.Collections;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using UnityEngine;
using UnityEngine.UI;


namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts
{
    public class AdminPanelManager : BaseAdminModule
    {
        /// <summary>
        /// Duration in seconds of every slide, passed to MovePanel as overTime.
        /// </summary>
        private const float MovementTime = 0.5f;
        /// <summary>
        /// MovePanel activates this object at the start of an opening slide and deactivates it at
        /// the end of a closing slide; its BaseAdminModule is the rect that moves.
        /// </summary>
        public GameObject Panel;
        /// <summary>
        /// Made active or inactive by the debug configuration in Awake, then again by the user's
        /// admin flag after a successful login; HideAdmin also searches it for a GUIText.
        /// </summary>
        public GameObject AdminParent;

        /// <summary>
        /// Flipped at the top of OpenPanel and read by MovePanel when a slide starts and when it
        /// ends, so the coroutines act on the most recent toggle.
        /// </summary>
        private bool _isOpen;
        private BaseAdminModule _panelAdminModule;
        /// <summary>
        /// True only during HideAdmin's ten-second wait; OnGUI draws nothing while it is set.
        /// </summary>
        private bool _isHidden;

        /// <summary>
        /// Captured again on each OpenPanel call; only their y values are reused, so each slide
        /// changes x and keeps the current vertical position.
        /// </summary>
        private Vector2 _buttonAnchoredPosition;
        private Vector2 _panelAnchoredPosition;

        /// <summary>
        /// Null when the Resources load fails, in which case OnGUI shows "HD" instead of the
        /// asset's text.
        /// </summary>
        private TextAsset _resolutionFile;

        /// <summary>
        /// Resolved from the IoC container on every access rather than cached; a null result throws
        /// OperationCanceledException, which ends the Update call that asked for it.
        /// </summary>
        private IGameManager TheGameManager
        {
            get
            {
                var gameManager = IocManager.Default.Resolve<IGameManager>();
                if (gameManager == null)
                {
                    throw new System.OperationCanceledException("_gameManager == null");
                }

                return gameManager;
            }
        }


        /// <summary>
        /// Subscribing here, before Start, means a login response that arrives later can still
        /// override the configuration's choice for AdminParent.
        /// </summary>
        void Awake ()
        {
            Subscribe();
            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            var debugParams = configurationManager.ConfigurationData.AppConfigParameters.DebugParameters;
            AdminParent.SetActive(debugParams.IsAdminPanel);
            _resolutionFile = (TextAsset) Resources.Load("DataFiles/Resolution", typeof(TextAsset));
        }

        /// <summary>
        /// This override does not call base.Start, so FitToParent is never applied to the admin
        /// button itself.
        /// </summary>
        protected override void Start()
        {
            // OpenPanel reads this cached module, so if OpenPanel is called before Start runs it
            // throws a NullReferenceException.
            _panelAdminModule = Panel.GetComponent<BaseAdminModule>();
        }


        /// <summary>
        /// Each digit key from 0 to 8 pressed this frame writes that digit as a string; if several
        /// are pressed in the same frame, the highest digit wins because its assignment runs last.
        /// </summary>
        protected void Update ()
        {
            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                TheGameManager.CurrentCheatNumber = "0";
            }
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                TheGameManager.CurrentCheatNumber = "1";
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                TheGameManager.CurrentCheatNumber = "2";
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                TheGameManager.CurrentCheatNumber = "3";
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                TheGameManager.CurrentCheatNumber = "4";
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                TheGameManager.CurrentCheatNumber = "5";
            }
            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                TheGameManager.CurrentCheatNumber = "6";
            }
            if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                TheGameManager.CurrentCheatNumber = "7";
            }
            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                TheGameManager.CurrentCheatNumber = "8";
            }
            if( TheGameManager.CurrentMachineId != 12 &&
                TheGameManager.CurrentMachineId != 18)
            {
                return;
            }
            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                TheGameManager.CurrentCheatNumber = "8";
            }
        }

        private void Subscribe()
        {
            Singleton<IMessenger, Messenger>.Default.Subscribe<LoginResponsePayload>(OnLoginResponsePayload);
            Singleton<IMessenger, Messenger>.Default.Subscribe<AdminPanelClosePayload>(OnAdminPanelClosePayload);
        }

        /// <summary>
        /// A failed login leaves AdminParent as it was; on success the user's admin flag decides
        /// visibility, replacing whatever Awake set from the configuration.
        /// </summary>
        private void OnLoginResponsePayload(LoginResponsePayload loginResponsePayload)
        {
            if (!loginResponsePayload.IsLoginOk)
            {
                return;
            }
            var userData = IocManager.Default.Resolve<IUserData>();
            bool isAdmin = userData.BasicUserData.IsAdmin;
            AdminParent.SetActive(isAdmin);
        }
        /// <summary>
        /// Closing reuses the OpenPanel toggle: when the panel is open one call flips it shut with
        /// the closing slide, and when it is already closed nothing happens, so a close message
        /// never reopens it.
        /// </summary>
        private void OnAdminPanelClosePayload(AdminPanelClosePayload payload)
        {
            if (_isOpen)
            {
                OpenPanel();
            }
        }
        /// <summary>
        /// The name aside, each call toggles, so the same button handler both opens and closes the
        /// panel.
        /// </summary>
        public void OpenPanel()
        {
            _isOpen = ! _isOpen;

            _buttonAnchoredPosition = RectTransformComp.anchoredPosition;
            _panelAnchoredPosition = _panelAdminModule.RectTransformComp.anchoredPosition;
                
            if (_isOpen)
            {
                // Opening targets use the button's sizeDelta.y. For example, on a 1920-pixel-wide
                // screen with a sizeDelta.y of 100, the button moves to x = -1820 and the panel
                // moves to x = 100.
                float buttonX = RectTransformComp.sizeDelta.y - Screen.width;
                float panelX = RectTransformComp.sizeDelta.y;

                var buttonTarget = new Vector2(buttonX, _buttonAnchoredPosition.y);
                var panelTarget = new Vector2(panelX, _panelAnchoredPosition.y);

                StartCoroutine(MovePanel(RectTransformComp, buttonTarget, MovementTime));
                StartCoroutine(MovePanel(_panelAdminModule.RectTransformComp, panelTarget, MovementTime));
            }
            else
            {
                // Closing sends the button back to x = 0 and the panel to the screen width minus
                // half the panel's sizeDelta.x. For example, 1920 - 600 / 2 gives 1620; the
                // variable named buttonX holds this panel target.
                float buttonX = Screen.width - _panelAdminModule.RectTransformComp.sizeDelta.x / 2;

                var buttonTarget = new Vector2(0, _buttonAnchoredPosition.y);
                var panelTarget = new Vector2(buttonX, _panelAnchoredPosition.y);
                StartCoroutine(MovePanel(RectTransformComp, buttonTarget, MovementTime));
                StartCoroutine(MovePanel(_panelAdminModule.RectTransformComp, panelTarget, MovementTime));
            }

            // The cast to the concrete InputDispatcher gives access to its GameObject and throws
            // InvalidCastException if another implementation is registered. Game input is switched
            // off while the panel is open and back on when it closes.
            var dispatcher = (InputDispatcher) IocManager.Default.Resolve<IInputDispatcher>();
            dispatcher.gameObject.SetActive(!_isOpen);
        }

        /// <summary>
        /// Each frame this lerps from the rect's current position, not its starting one, with t =
        /// elapsed / overTime, so the motion eases out; once the time is up the rect is snapped
        /// exactly onto target.
        /// </summary>
        private IEnumerator MovePanel(RectTransform source, Vector2 target, float overTime)
        {
            float startTime = Time.time;

            if (_isOpen) Panel.SetActive(_isOpen); 
            while (Time.time < startTime + overTime)
            {
                source.anchoredPosition = Vector2.Lerp(source.anchoredPosition, target, (Time.time - startTime) / overTime);
                yield return null;
            }
            source.anchoredPosition = target;
            if (!_isOpen) Panel.SetActive(_isOpen);

        }

        /// <summary>
        /// Hides this object's Image, Button and child Text and the GUIText under AdminParent,
        /// deactivates Panel, waits ten seconds of scaled game time, then re-enables the four
        /// components. Panel stays inactive and _isOpen is left unchanged. Each of the four
        /// components must exist, because a missing one throws at its enabled assignment.
        /// </summary>
        private IEnumerator HideAdmin()
        {
            Image image = GetComponent<Image>();
            Button button = GetComponent<Button>();
            Text text = GetComponentInChildren<Text>();
            var fps = AdminParent.GetComponentInChildren<GUIText>();

            image.enabled = false;
            button.enabled = false;
            text.enabled = false;
            fps.enabled = false;
            
            Panel.SetActive(false);
            _isHidden = true;
            yield return new WaitForSeconds(10);
            image.enabled = true;
            button.enabled = true;
            text.enabled = true;
            fps.enabled = true;
            _isHidden = false;

        }

        /// <summary>
        /// Immediate-mode GUI that is redrawn on every GUI event at fixed offsets from the screen's
        /// right edge; because of the early return, the hide button cannot be pressed again while a
        /// hide is already running.
        /// </summary>
        public void OnGUI()
        {
            if (_isHidden)
            {
                return;
            }
            string resol = "HD";
            if (_resolutionFile != null)
            {
                resol = _resolutionFile.text;
            }
            GUI.Label(new Rect(Screen.width - 100, 80, 100, 25), "RELEASE");
            GUI.Label(new Rect(Screen.width - 100, 95, 100, 25), resol);
            if (GUI.Button(new Rect(Screen.width - 125, 115, 125, 50), "HideAdminPanel"))
            {
                StartCoroutine(HideAdmin());
            }
        }
    }
}
