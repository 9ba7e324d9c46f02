using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.CommonBase
{
    /// <summary>
    /// Base of the server's data objects. A reply reports a failure in its "error" key; the
    /// handlers set Error themselves when the request failed or the reply could not be read.
    /// </summary>
    [JsonDataContract]
    public class BaseDataObj
    {
        public BaseDataObj()
        {
        }

        [JsonDataMember(Name = "error")]
        public string Error { get; set; }

        /// <summary>
        /// True when Error holds any text.
        /// </summary>
        public bool IsErroneous()
        {
            return !string.IsNullOrEmpty(Error);
        }
    }
}
