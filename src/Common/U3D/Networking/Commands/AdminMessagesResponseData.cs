/*
 * JSON shape for the admin messages reply: a "msgs" list of AdminMessage, each with a title,
 * subtitle, text and image URL. AdminMessagesObj inherits BaseDataObj for the error check, and its
 * ToString is the text that AdminMessagesNetCommand writes to the trace log.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase;
using System.Collections.Generic;
using System.Text;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    [JsonDataContract]
    public class AdminMessagesObj : BaseDataObj
    {
        [JsonDataMember(Name = "msgs")]
        public List<AdminMessage> Messages { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[AdminMessages]");
            sb.AppendLine("Messages:");
            // A null or empty list leaves only the header lines, and null messages are skipped.
            if (!Messages.IsNullOrEmpty())
            {
                foreach (var message in Messages)
                {
                    if (message == null)
                    {
                        continue;
                    }
                    sb.AppendLine(message.ToString());
                }
            }

            return sb.ToString();
        }
    }

    [JsonDataContract]
    public class AdminMessage
    {
        [JsonDataMember(Name = "title")]
        public string Title { get; set; }

        [JsonDataMember(Name = "subTitle")]
        public string SubTitle { get; set; }

        [JsonDataMember(Name = "text")]
        public string Text { get; set; }

        [JsonDataMember(Name = "imgURL")]
        public string ImageUrl { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // Each field goes on its own line, and an unset field prints just its label.
            sb.AppendLine("[Message]")
               .AppendLine("Title: " + Title)
               .AppendLine("SubTitle: " + SubTitle)
               .AppendLine("Text: " + Text)
               .AppendLine("ImageUrl: " + ImageUrl);

            return sb.ToString();
        }
    }
}
