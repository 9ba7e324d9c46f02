/*
 * Groups a button with extra child colliders so they all show the parent's visual state. Each
 * added collider's object gets its own ButtonCommand with an empty action. Whenever the parent
 * refreshes its look, every child is told to show the same state's sprite.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Buttons
{
    public class AdvancedButtonCommand : ButtonCommand
    {
        private readonly IList<ButtonCommand> _buttonCommands = new List<ButtonCommand>();  

        public void AddComponent(Collider componentCollider, SceneTextureContainers parentTextureContainer)
        {
            var command = (ButtonCommand)componentCollider.gameObject.CreateButtonCommand(()=>{}, parentTextureContainer);
            _buttonCommands.Add(command);
        }

        protected override void UpdateVisualState()
        {
            base.UpdateVisualState();

            foreach (var command in _buttonCommands)
            {
                // SetVisualState swaps the child's sprite without changing the child's own State.
                command.SetVisualState(State);
            }
        }
    }
}
