/*
 * Holds one gift request record read from JSON, along with nested application, sender and
 * recipient records; the JsonDataMember attributes bind each property to a JSON key by name.
 * FacebookGiftObj derives a numeric RequestType from its free-form Data string, and FacebookGifts
 * uses that number to sort gifts into coin, spin and key lists. Each class has a ToString that
 * builds a multi-line labelled dump for logging.
 */
using System.Text;
using System.Text.RegularExpressions;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    [JsonDataContract]
    public class FacebookGiftObj
    {
        /// <summary>
        /// The pattern is unanchored, so the digit can sit anywhere in Data, after any prefix or
        /// before any suffix.
        /// </summary>
        private const string ReqTypeRegex = @"\d";

        /// <summary>
        /// Stays null until RequestType is first read; storing the parsed value here is what fixes
        /// the result from then on, including a 0 from a failed parse.
        /// </summary>
        private int? _reqTypeInt;

        [JsonDataMember(Name = "id")]
        public string Id
        {
            get;
            set;
        }

        [JsonDataMember(Name = "application")]
        public GiftApplication GiftApplication
        {
            get;
            set;
        }

        [JsonDataMember(Name = "to")]
        public To To
        {
            get;
            set;
        }

        [JsonDataMember(Name = "from")]
        public From From
        {
            get;
            set;
        }

        [JsonDataMember(Name = "data")]
        public string Data
        {
            get;
            set;
        }


        /// <summary>
        /// Takes only the first single digit in Data: "type=2" gives 2, and "12" gives 1. If Data
        /// has no digit the parse fails and the type is 0. A null Data also gives 0. The
        /// result is cached on first read, so later changes to Data are not seen.
        /// </summary>
        [JsonDataMemberIgnore]
        public int RequestType
        {
            get
            {
                if (!_reqTypeInt.HasValue)
                {
                    // When no digit is present the match fails and its Value is an empty string,
                    // which is what makes the parse below fail.
                    var reqMatch = Regex.Match(Data ?? string.Empty, ReqTypeRegex);
                    int value;
                    // The TryParse result is not checked; on failure the out value is 0, and that
                    // 0 is cached like any other result.
                    int.TryParse(reqMatch.Value, out value);
                    _reqTypeInt = value;
                }

                return _reqTypeInt.Value;
            }
        }

        [JsonDataMember(Name = "message")]
        public string Message
        {
            get;
            set;
        }

        [JsonDataMember(Name = "created_time")]
        public string CreatedTime
        {
            get;
            set;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine("[FacebookGiftObj]");

            sb.AppendLine("Id: " + Id);
            sb.AppendLine("Data: " + Data);
            sb.AppendLine("Message: " + Message);
            sb.AppendLine("CreatedTime: " + CreatedTime);

            // Nested records may be absent from the JSON, so each is appended only when present.
            // Their ToString output already ends in a newline, so AppendLine leaves a blank line
            // after each block.
            if (GiftApplication != null)
            {
                sb.AppendLine(GiftApplication.ToString());
            }

            if (To != null)
            {
                sb.AppendLine(To.ToString());
            }

            if (From != null)
            {
                sb.AppendLine(From.ToString());
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// Application block of a gift, bound to the keys name, namespace and id; its ToString prints
    /// them under an [Application] header.
    /// </summary>
    [JsonDataContract]
    public class GiftApplication
    {
        [JsonDataMember(Name = "name")]
        public string Name
        {
            get;
            set;
        }

        [JsonDataMember(Name = "namespace")]
        public string Namespace
        {
            get;
            set;
        }

        [JsonDataMember(Name = "id")]
        public string Id
        {
            get;
            set;
        }



        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine("[Application]");

            sb.AppendLine("Name: " + Name);
            sb.AppendLine("Namespace: " + Namespace);
            sb.AppendLine("Id: " + Id);

            return sb.ToString();
        }
    }

    [JsonDataContract]
    public class To
    {
        [JsonDataMember(Name = "name")]
        public string Name
        {
            get;
            set;
        }

        [JsonDataMember(Name = "id")]
        public string Id
        {
            get;
            set;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine("[To]");

            sb.AppendLine("Name: " + Name);
            sb.AppendLine("Id: " + Id);

            return sb.ToString();
        }
    }

    [JsonDataContract]
    public class From
    {
        [JsonDataMember(Name = "name")]
        public string Name
        {
            get;
            set;
        }

        [JsonDataMember(Name = "id")]
        public string Id
        {
            get;
            set;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine("[From]");

            sb.AppendLine("Name: " + Name);
            sb.AppendLine("Id: " + Id);

            return sb.ToString();
        }
    }
}
