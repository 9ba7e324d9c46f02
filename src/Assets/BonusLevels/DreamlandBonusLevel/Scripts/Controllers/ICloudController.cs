/*
 * Contract for one cloud, identified by its matrix id. It toggles visibility and input, and opens
 * with a win amount and flower index, real or fake. It can also disappear, explode or return to
 * default idle.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers
{
    public interface ICloudController
    {
        int CloudMatrixId { get; }

        void DisableInput();

        void EnableInput();

        void Hide();

        void Show();

        void OpenCloud(int winAmount, int flowerForOpenIndex, bool isFake);

        void DisappearCloud();

        void ExplodeCloud();

        void EnterDefaultIdleState();
    }
}
