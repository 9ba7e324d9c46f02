/*
 * A nine-patch drawn button that keeps a set of child toggle commands in step with it. When the
 * checked flag changes, it is pushed to every child toggle. Each visual refresh of this button
 * also shows the same state on the children.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Buttons
{
    public class AdvancedToggleButtonCommand : GenericButtonCommand
    {
        private readonly IList<ToggleButtonCommand> _toggleCommands = new List<ToggleButtonCommand>();
        private bool _isChecked;

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                // Assigning the same value again does nothing, so children are not notified twice.
                if (_isChecked == value)
                {
                    return;
                }

                _isChecked = value;
                foreach (var command in _toggleCommands)
                {
                    command.Checked = _isChecked;
                }
            }
        }

        public void AddToggleComponent(Collider componentCollider, SceneTextureContainers parentTextureContainer)
        {
            // The child gets an empty action, so triggering the child does not run this button's
            // method.
            var command = (ToggleButtonCommand)componentCollider.gameObject.CreateToggleButtonCommand(() => { }, parentTextureContainer);
            _toggleCommands.Add(command);   
        }

        protected override void UpdateVisualState()
        {
            base.UpdateVisualState();
                        
            foreach (var command in _toggleCommands)
            {
                command.SetVisualState(State);
            }  
        }
    }
}
