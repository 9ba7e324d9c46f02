using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads
{
    public class UpdateLoaderProgressPayload : BaseInGamePayload
    {
        private float _progress;

        public UpdateLoaderProgressPayload(float progress, ProgressSource progressSource)
        {
            // Assigning through the property applies the clamp below.
            Progress = progress;
            ProgressSource = progressSource;
        }

        public float Progress { get { return _progress; }
            private set
            {
                // Only the top is clamped: 1.3 becomes 1, while -0.2 is kept.
                if (value > 1f)
                {
                    value = 1f;
                }

                _progress = value;
            } 
        }

        public ProgressSource ProgressSource { get; private set; }
    }
}
