/*
 * Plays a looping flipbook on this object's mesh. It swaps in the atlas UVs for frames "01" to
 * "10" at FPS frames per second.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.Leds.Scripts
{
    public class AlmostWinAnim : MonoBehaviour
    {
        public int FPS = 48;
        public float TimeToDestroy;

        private float _animationTimer;
        private int _uvIndex = 1;

        // Update is called once per frame
        void Update()
        {
            _animationTimer += Time.deltaTime;
            
            if (_animationTimer >= 1.0f / FPS)
            {
                var uv = AtlasManager.GetUV(SceneTextureContainers.AlmostWinAnim, null, _uvIndex.ToString("00"));
                // When the atlas returns no UVs, the timer is not reset, so the same frame is
                // requested again on the next Update.
                if (uv.Length == 0)
                    return;

                GetComponent<MeshFilter>().mesh.uv = uv;
                // Cycles 1 to 10: after frame 10 the index becomes 10 % 10 + 1 = 1, and after
                // frame 3 it becomes 4.
                _uvIndex = _uvIndex % 10 + 1;
                _animationTimer = 0;
            }
        }
    }
}
