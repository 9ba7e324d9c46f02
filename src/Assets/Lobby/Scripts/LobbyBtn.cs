/*
 * Controls how a lobby machine button looks and whether it can be clicked. Awake hides the label
 * and caches the SpriteRenderer and ButtonTrigger on the same object. UpdateState then switches
 * the button between full colour with clicks enabled, and a grey tint with the label shown and
 * clicks disabled. Hot-symbol badges are added as child prefabs, and a drag cancels any pending
 * click.
 */
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;
using UnityEngine.EventSystems;
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.ButtonTrigger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using BRIRENEX.Common.Core;

namespace cyreno.SlotsClub.Assets.Lobby.Scripts
{
    public class LobbyBtn : MonoBehaviorBase, IDragHandler
    {
        private const string HotSymbolPrefabName = @"LobbyIconHotSymbol";
        private const string HotSymbolSpecialPrefabName = @"LobbySpecIconHotSymbol";
        private const float HotSymbolZOrder = -20;
        private const string ComingSoonText = @"Coming Soon";
        private const string LevelNeededText = @"Need Level ";

        public BitMapLabel ButtonLabel;

        public JackpotComponent JackpotComponent;

        /// <summary>
        /// SpriteRenderer.color multiplies the sprite's colours, so this tint draws locked and
        /// coming-soon buttons at half brightness.
        /// </summary>
        private readonly Color _tintColor = new Color(0.5f, 0.5f, 0.5f);
        private SpriteRenderer _renderer;
        public bool IsLocked;
        private ButtonTrigger _buttonTrigger;

        public enum ButtonState
        {
            Normal,
            Needlevel,
            ComingSoon
        }

        /// <summary>
        /// UpdateState and OnDrag use the cached renderer and trigger without null checks, so both
        /// components must be on this object.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            ButtonLabel.gameObject.SetActive(false);
            _renderer = GetComponent<SpriteRenderer>();
            _buttonTrigger = GetComponent<ButtonTrigger>();
        }

        //This is some kind of hardcode
        public void SetHotSymbol(bool isActive)
        {
            // Passing false does nothing, so an existing badge is never removed. Each call with
            // true adds another child instance.
            if (isActive)
            {
                ActivateHotSymbol(HotSymbolPrefabName);
            }
        }

        //This is some kind of hardcode
        public void SetSpecialHotSymbol(bool isActive)
        {
            if (isActive)
            {
                ActivateHotSymbol(HotSymbolSpecialPrefabName);
            }
        }

        /// <summary>
        /// Loads the prefab from the Resources "Prefabs/" folder and makes it a child of this
        /// button. It is placed at local x and y zero, offset on z by HotSymbolZOrder.
        /// </summary>
        private void ActivateHotSymbol(string hotSymbolName)
        {
            var prefab = Resources.Load("Prefabs/" + hotSymbolName);
            var hotSymbol = (GameObject)Instantiate(prefab);
            hotSymbol.transform.parent = transform;
            hotSymbol.transform.localPosition = new Vector3(0, 0, HotSymbolZOrder);
        }

        public void UpdateState(ButtonState state)
        {
            switch (state)
            {
                case ButtonState.Normal:
                    _renderer.color = Color.white;
                    ButtonLabel.gameObject.SetActive(false);
                    _buttonTrigger.enabled = true;
                    break;
                // Needlevel shows the label but does not set its text, so the label shows whatever
                // SetLevelNeeded last wrote.
                case ButtonState.Needlevel:
                    _renderer.color = _tintColor;
                    ButtonLabel.gameObject.SetActive(true);
                    _buttonTrigger.enabled = false;
                    break;
                case ButtonState.ComingSoon:
                    _renderer.color = _tintColor;
                    ButtonLabel.gameObject.SetActive(true);
                    ButtonLabel.text = ComingSoonText;
                    _buttonTrigger.enabled = false;
                    break;
            }
        }

        public void SetLevelNeeded(int levelNeeded)
        {
            // For example, an argument of 12 gives "Need Level 12".
            ButtonLabel.text = LevelNeededText + levelNeeded;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Only an enabled trigger can accept a click, and cancelling it here keeps a swipe
            // that starts on the button from counting as a click.
            if (_buttonTrigger.enabled)
            {
                _buttonTrigger.CancelButtonClick();
            }
        }
    }
}
