/*
 * Holds the title bar image and text that MainAdminPanel's UpdateTitle sets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts
{
    public class AdminTitleManager : MonoBehaviour
    {
        public Image TitleBar;
        public Text ModuleTitle;
    }
}
