using System.Text;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads
{
    public class ShowLoaderPayload : BaseInGamePayload
    {
        /// <summary>
        /// The defaults show the loader with fade and a TimeOut of 0; pass isToShow false to hide
        /// it.
        /// </summary>
        public ShowLoaderPayload(LoaderType loader, bool isToShow = true, bool isWithFade = true, float timeOut = 0)
        {
            Loader = loader;
            IsWithFade = isWithFade;
            IsToShow = isToShow;
            TimeOut = timeOut;
        }

        /// <summary>
        /// Copy constructor that duplicates all four fields; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public ShowLoaderPayload(ShowLoaderPayload originalShowLoaderPayload)
        {
            Loader = originalShowLoaderPayload.Loader;
            IsWithFade = originalShowLoaderPayload.IsWithFade;
            IsToShow = originalShowLoaderPayload.IsToShow;
            TimeOut = originalShowLoaderPayload.TimeOut;
        }

        public LoaderType Loader { get; private set; }

        public bool IsToShow { get; private set; }

        public bool IsWithFade { get; private set; }

        public float TimeOut { get; private set; }

        /// <summary>
        /// Multi-line dump for logging, one field per line.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[ShowLoaderPayload]");
            sb.AppendLine("LoaderType: " + Loader);
            sb.AppendLine("IsToShow: " + IsToShow);
            sb.AppendLine("IsWithFade: " + IsWithFade);
            sb.AppendLine("TimeOut: " + TimeOut);
            return sb.ToString();
        }
    }
}
