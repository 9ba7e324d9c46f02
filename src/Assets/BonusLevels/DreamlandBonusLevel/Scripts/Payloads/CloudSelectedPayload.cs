/*
 * Message carrying the cloud the player picked; the level controller fills that cloud with the
 * next prepared win and then disables its input.
 */
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads
{
    public class CloudSelectedPayload
    {
        private readonly ICloudController _cloudController;

        public CloudSelectedPayload(ICloudController cloudController)
        {
            _cloudController = cloudController;
        }

        public ICloudController CloudController
        {
            get
            {
                return _cloudController;
            }
        }
    }
}
