using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityPlayer;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The engine's state is static: every test that starts a player runs in this collection, one at a time.
    /// </summary>
    [CollectionDefinition("Player", DisableParallelization = true)]
    public class PlayerCollection
    {
    }

    [Collection("Player")]
    public class PlayerTests
    {
        [Fact]
        public void StartsTheFirstSceneInUnitysOrderAndClicksDeliverPressReleaseClick()
        {
            string data = Path.Combine(Path.GetTempPath(), "SlotsClubPlayerTests", Path.GetRandomFileName());
            Player player = Player.Start("--data", data);

            // The boot objects are there, with the camera the layouts look up.
            Assert.NotNull(GameObject.Find("Managers/LoaderManager"));
            Assert.NotNull(GameObject.Find("BundleManager"));
            Assert.Equal("Main Camera", Camera.main.name);

            // LoaderManager.Awake hides its loaders only after resolving the configuration that
            // BootStrapperManager.Awake registers: so BootStrapper's Awake ran first. No Start yet.
            GameObject blocker = FindInScene("Managers/LoaderManager/BackgroundBlocker");
            Assert.False(FindInScene("Managers/LoaderManager/ProgressBarLoader").activeSelf);
            Assert.False(blocker.activeSelf);

            // Start runs in the first frame, before Update: BootStrapperManager.Start asks for the
            // loader, whose blockers come up at once.
            player.Frames(1);
            Assert.True(blocker.activeSelf);

            var recorder = new GameObject("Target", typeof(BoxCollider)).AddComponent<TouchRecorder>();
            player.Run("click Target");
            Assert.Equal("press pointer-down release select click pointer-click ", recorder.Seen);

            player.Quit();
        }

        private static GameObject FindInScene(string path)
        {
            foreach (GameObject gameObject in PlayerLoop.AllObjects)
            {
                if (SceneView.PathOf(gameObject) == path)
                {
                    return gameObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Records what a touch delivers, in order.
        /// </summary>
        public class TouchRecorder : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
        {
            public string Seen = string.Empty;

            private void OnPress(bool pressed)
            {
                Seen += pressed ? "press " : "release ";
            }

            private void OnSelect(bool selected)
            {
                Seen += selected ? "select " : "deselect ";
            }

            private void OnClick()
            {
                Seen += "click ";
            }

            public void OnPointerDown(PointerEventData eventData)
            {
                Seen += "pointer-down ";
            }

            public void OnPointerClick(PointerEventData eventData)
            {
                Seen += "pointer-click ";
            }
        }
    }
}
