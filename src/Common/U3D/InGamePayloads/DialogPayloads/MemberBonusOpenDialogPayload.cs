/*
 * Requests MemberBonusDialog with only a priority.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads {
    public class MemberBonusOpenDialogPayload : BaseOpenDialogPayload {
        public MemberBonusOpenDialogPayload(DialogPriority priority)
            : base(DialogNames.MemberBonusDialog, priority) {
        }

        /// <summary>
        /// Chains to the priority constructor, so instances created without arguments get
        /// DialogPriority.High, which is 100.
        /// </summary>
        public MemberBonusOpenDialogPayload()
            : this(DialogPriority.High) {
        }
        /// <summary>
        /// Adds nothing. It returns whatever the base Init returns for args.
        /// </summary>
        public override BaseInGamePayload Init(string args) {
            return base.Init(args);
        }
    }
}
