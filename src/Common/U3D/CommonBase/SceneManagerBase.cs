namespace cyreno.SlotsClub.Common.U3D.CommonBase
{
    /// <summary>
    /// The manager on a scene's root object (login, lobby, slot machine, bonus level). After
    /// loading the scene, the transition calls Initialize; Start follows on the next frame.
    /// </summary>
    public abstract class SceneManagerBase : ManagerBase
    {
        public abstract void Initialize();
    }
}
