/*
 * Extension methods that attach and initialise button command components on a GameObject and
 * return them as IDelegateCommand. Most of them add a new component with AddComponent, so calling
 * one twice on the same object adds a second component. CreateEditorButtonCommand and
 * CreateAnimationButtonCommand instead fetch a component that must already be on the object. The
 * sprite-based variants pass the texture container and cache flag through to Init, which selects
 * the spritesheet and whether AtlasManager caches it; the variants marked obsolete take only the
 * callback.
 */
using cyreno.SlotsClub.Assets.BonusLevels.AmazonBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.FiftiesBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.VikingsBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using System;
using BRIRENEX.Common.Core;
using UnityEngine;


namespace cyreno.SlotsClub.Assets.Common.Scripts.Buttons
{
    public static class ButtonCommandExtentions
    {
        /// <summary>
        /// The parameterless action is wrapped, so the command argument is discarded.
        /// </summary>
        public static IDelegateCommand CreateButtonCommand(this GameObject target, Action method, SceneTextureContainers parentTextureContainer, bool cache = true)
        {
            var buttonCommand = target.AddComponent<ButtonCommand>();
            buttonCommand.Init(method, parentTextureContainer, cache);
            return buttonCommand;
        }

        /// <summary>
        /// The generic overload casts the command argument to T before calling method, so an
        /// argument of another type throws InvalidCastException when the button fires.
        /// </summary>
        public static IDelegateCommand CreateButtonCommand<T>(this GameObject target, Action<T> method, SceneTextureContainers parentTextureContainer, bool cache = true)
        {
            var buttonCommand = target.AddComponent<ButtonCommand>();
            buttonCommand.Init(method, parentTextureContainer, cache);
            return buttonCommand;
        }

        /// <summary>
        /// GenericButtonCommand draws its states through the nine-patch instead of the spritesheet
        /// lookup; the container defaults to the dialog buttons'.
        /// </summary>
        public static IDelegateCommand CreateGenericButtonCommand(this GameObject target, Action method, SceneTextureContainers parentTextureContainer = SceneTextureContainers.DialogButton, bool cache = true)
        {
            var buttonCommand = target.AddComponent<GenericButtonCommand>();
            buttonCommand.Init(method, parentTextureContainer, cache);
            return buttonCommand;
        }

        public static IDelegateCommand CreateGenericButtonCommand<T>(this GameObject target, Action<T> method, SceneTextureContainers parentTextureContainer = SceneTextureContainers.DialogButton, bool cache = true)
        {
            var buttonCommand = target.AddComponent<GenericButtonCommand>();
            buttonCommand.Init(method, parentTextureContainer, cache);
            return buttonCommand;
        }

        /// <summary>
        /// Same pattern as CreateButtonCommand, but the added component is a ToggleButtonCommand.
        /// </summary>
        public static IDelegateCommand CreateToggleButtonCommand(this GameObject target, Action method, SceneTextureContainers parentTextureContainer, bool cache = true)
        {
            var buttonCommand = target.AddComponent<ToggleButtonCommand>();
            buttonCommand.Init(method, parentTextureContainer, cache);
            return buttonCommand;
        }

        public static IDelegateCommand CreateToggleButtonCommand<T>(this GameObject target, Action<T> method, SceneTextureContainers parentTextureContainer, bool cache = true)
        {
            var buttonCommand = target.AddComponent<ToggleButtonCommand>();
            buttonCommand.Init(method, parentTextureContainer, cache);
            return buttonCommand;
        }

        [Obsolete("CreateLobbyButtonCommand is deprecated, please use ButtonTrigger instead.")]
        public static IDelegateCommand CreateLobbyButtonCommand<T>(this GameObject target, Action<T> method)
        {
            var buttonCommand = target.AddComponent<LobbyButtonCommand>();
            buttonCommand.Init(method);
            return buttonCommand;
        }

        /// <summary>
        /// Adds a SafeButton component and initialises it like a sprite button.
        /// </summary>
        public static IDelegateCommand CreateSafeButtonCommand(this GameObject target, Action method, SceneTextureContainers parentTextureContainer, bool cache = true)
        {
            var buttonCommand = target.AddComponent<SafeButton>();
            buttonCommand.Init(method, parentTextureContainer, cache);
            return buttonCommand;
        }

        /// <summary>
        /// Returns the parent command; children are attached afterwards with AddToggleComponent on
        /// the returned component.
        /// </summary>
        public static IDelegateCommand CreateAdvancedToggleButtonCommand(this GameObject target, Action method, SceneTextureContainers parentTextureContainer, bool cache = true)
        {
            var buttonCommand = target.AddComponent<AdvancedToggleButtonCommand>();
            buttonCommand.Init(method, parentTextureContainer, cache);
            return buttonCommand;
        }

        /// <summary>
        /// Children are attached afterwards through AddComponent on the returned
        /// AdvancedButtonCommand, and each then mirrors the parent's visual state.
        /// </summary>
        public static IDelegateCommand CreateAdvancedButtonCommand(this GameObject target, Action method, SceneTextureContainers parentTextureContainer, bool cache = true)
        {
            var buttonCommand = target.AddComponent<AdvancedButtonCommand>();
            buttonCommand.Init(method, parentTextureContainer, cache);
            return buttonCommand;
        }

        [Obsolete("CreateAmazonDoorButtonCommand is deprecated, please use ButtonTrigger instead.")]
        public static IDelegateCommand CreateAmazonDoorButtonCommand<T>(this GameObject target, Action<T> method)
        {
            var buttonCommand = target.AddComponent<AmazonDoorButtonCommand>();
            buttonCommand.Init(method);
            return buttonCommand;
        }

        [Obsolete("CreateVikingsArrowButtonCommand is deprecated, please use ButtonTrigger instead.")]
        public static IDelegateCommand CreateVikingsArrowButtonCommand<T>(this GameObject target, Action<T> method)
        {
            var buttonCommand = target.AddComponent<VikingArrowButtonsCommand>();
            buttonCommand.Init(method);
            return buttonCommand;
        }

        [Obsolete("CreateFiftiesCakeButtonCommand is deprecated, please use ButtonTrigger instead.")]
        public static IDelegateCommand CreateFiftiesCakeButtonCommand<T>(this GameObject target, Action<T> method)
        {
            var buttonCommand = target.AddComponent<CakeButtonsCommand>();
            buttonCommand.Init(method);
            return buttonCommand;
        }

        /// <summary>
        /// Uses GetComponent, so the object must already carry an EditorButtonCommand with its
        /// sprites assigned in the inspector; without one, buttonCommand is null and Init throws
        /// NullReferenceException.
        /// </summary>
        public static IDelegateCommand CreateEditorButtonCommand(this GameObject target, Action method)
        {
            var buttonCommand = target.GetComponent<EditorButtonCommand>();
            buttonCommand.Init(method);
            return buttonCommand;
        }

        [Obsolete("CreateRockHeroGuitarButtonCommand is deprecated, please use ButtonTrigger instead.")]
        public static IDelegateCommand CreateRockHeroGuitarButtonCommand<T>(this GameObject target, Action<T> method, Color32 onClickColor)
        {
            var buttonCommand = target.AddComponent<RockHeroGuitarButtonCommand>();
            buttonCommand.Init(method);
            buttonCommand.SetOnClickColor(onClickColor);
            return buttonCommand;
        }

        /// <summary>
        /// Also requires an AnimatedButtonCommand already on the object. A defaultAnimationTint of
        /// 0.2 darkens the pressed button to 80% of its color, and a supplied customAnimation
        /// replaces the default clip.
        /// </summary>
        public static IDelegateCommand CreateAnimationButtonCommand<T>(this GameObject target, Action<T> method, float defaultAnimationTint = 0.2f, AnimationState customAnimation = null)
        {
            var buttonCommand = target.GetComponent<AnimatedButtonCommand>();
            buttonCommand.Init(method, defaultAnimationTint, customAnimation);
            return buttonCommand;
        }
    }
}
