/*
 * Abstract base for payloads that ask to open a dialog. Each subclass passes a DialogNames prefab
 * name and a priority, and the values are fixed at construction.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base
{
    public abstract class BaseOpenDialogPayload : BaseInGamePayload
    {
        protected BaseOpenDialogPayload(string dialogPrefabName, DialogPriority priority, bool isForceQueue = false)
        {
            IsForceQueue = isForceQueue;
            DialogPrefabName = dialogPrefabName;
            Priority = priority;
        }

        /// <summary>
        /// False unless a subclass passes true. PurchaseBonusOpenDialogPayload always does, and
        /// UnlockSafeOpenDialogPayload lets its caller choose.
        /// </summary>
        public bool IsForceQueue { get; private set; }

        public string DialogPrefabName { get; private set; }

        public DialogPriority Priority { get; private set; }
    }
}
