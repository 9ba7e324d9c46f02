/*
 * Builds the main admin menu in Start. Each prefab in ModuleObjects is instantiated under
 * ModuleContainer and sized to it, and a button coloured by that module's group is added to the
 * scroll view content. Clicking a button calls ShowModule, which hides every module and the list,
 * shows the chosen module and the title bar, and copies the module's text and colours into the
 * title. BackToMain reverses this; it runs when called directly or when an AdminPanelClosePayload
 * arrives with BackToMain set. _modules links each instantiated object to its BaseAdminModule so
 * the title can be filled.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;
using UnityEngine.UI;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts
{
    public class MainAdminPanel : BaseAdminModule
    {
        [HideInInspector] public GameObject[] ModuleObjects;

        public GameObject ScrollView;
        public Transform ScrollViewContent;
        public GameObject ScrollBar;
        public GameObject ButtonPrefab;
        public GameObject ModuleContainer;
        public AdminTitleManager TitlePanel;

        /// <summary>
        /// Keys are the freshly instantiated objects, so every Add is unique; ShowModule uses this
        /// map to find the clicked module's script.
        /// </summary>
        private Dictionary<GameObject, BaseAdminModule> _modules = new Dictionary<GameObject, BaseAdminModule>();

        private void Awake()
        {
            Singleton<IMessenger, Messenger>.Default.Subscribe<AdminPanelClosePayload>(OnAdminPanelClosePayload);
        }

        /// <summary>
        /// Does not call base.Start. It widens the three containers to their parents' width,
        /// keeping their own heights, before any module reads ModuleContainer's rect size.
        /// </summary>
        protected override void Start()
        {
            FitToParent(ModuleContainer, true, false);
            FitToParent(ScrollView, true, false);
            FitToParent(ScrollViewContent.gameObject, true, false);

            foreach (var prefab in ModuleObjects)
            {
                var mod = Instantiate(prefab) as GameObject;
                var modScript = mod.GetComponent<BaseAdminModule>();
                var cont = ModuleContainer.GetComponent<RectTransform>();
                Vector2 size = new Vector2(cont.rect.width, cont.rect.height);

                mod.transform.SetParent(ModuleContainer.transform);
                modScript.RectTransformComp.position = Vector3.zero;
                modScript.RectTransformComp.sizeDelta = size;

                _modules.Add(mod, modScript);

                var button = Instantiate(ButtonPrefab) as GameObject;
                var buttonComp = button.GetComponent<Button>();
                var buttonTextComp = button.GetComponentInChildren<Text>();
                var buttonImage = button.GetComponent<Image>();

                button.transform.SetParent(ScrollViewContent);
                // mod is declared inside the loop body, so each lambda captures its own module and
                // each button shows the module that was built with it.
                buttonComp.onClick.AddListener(() => ShowModule(mod));
                buttonImage.color = modScript.GroupColor;
                buttonTextComp.text = modScript.ButtonText;
                buttonTextComp.color = modScript.TextColor;

                // Runs on every iteration and hides all modules added so far, so once the loop
                // ends every module starts inactive.
                HideAllModules();
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an object missing from _modules; the buttons built in
        /// Start only ever pass their own module.
        /// </summary>
        private void ShowModule(GameObject module)
        {
            HideAllModules();
            ScrollView.SetActive(false);
            module.SetActive(true);
            TitlePanel.gameObject.SetActive(true);
            ScrollBar.SetActive(false);
            UpdateTitle(_modules[module]);
        }

        private void UpdateTitle(BaseAdminModule module)
        {
            var title = module.ButtonText;
            TitlePanel.ModuleTitle.text = title;
            TitlePanel.ModuleTitle.color = module.TextColor;
            TitlePanel.TitleBar.color = module.GroupColor;
        }

        private void HideAllModules()
        {
            foreach (var key in _modules.Keys)
            {
                key.SetActive(false);
            }
        }

        /// <summary>
        /// A payload with BackToMain false, such as the one CheatsPanel publishes, leaves the menu
        /// as it is, while AdminPanelManager still closes the slide-out panel.
        /// </summary>
        private void OnAdminPanelClosePayload(AdminPanelClosePayload payload)
        {
            if (payload.BackToMain)
            {
                BackToMain();
            }
        }
        public void BackToMain()
        {
            HideAllModules();
            ScrollView.SetActive(true);
            TitlePanel.gameObject.SetActive(false);
            ScrollBar.SetActive(true);
        }
    }
}
