// Stand-in for the game's server: the real one is not on these machines.
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// What goes back on the wire: an HTTP status, a content type and a body.
    /// </summary>
    public sealed class ServerReply
    {
        /// <summary>
        /// Quotes and "+" are written as they are, not as \u escapes.
        /// </summary>
        private static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private ServerReply(int status, string contentType, byte[] body)
        {
            Status = status;
            ContentType = contentType;
            Body = body;
        }

        public int Status { get; }

        public string ContentType { get; }

        public byte[] Body { get; }

        public string Text => Encoding.UTF8.GetString(Body);

        public static ServerReply Json(JsonNode node, int status = 200)
        {
            return new ServerReply(status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(node.ToJsonString(WriteOptions)));
        }

        public static ServerReply Plain(string text, int status = 200, string contentType = "text/plain; charset=utf-8")
        {
            return new ServerReply(status, contentType, Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        public static ServerReply Bytes(byte[] body, string contentType)
        {
            return new ServerReply(200, contentType, body);
        }

        /// <summary>
        /// A logical failure of a command the primary handler routes by "cmd": HTTP 200 with
        /// {"cmd":..., "error":...}, so the command's own handler gets an object whose Error is set.
        /// </summary>
        public static ServerReply CommandError(string cmd, string message)
        {
            var obj = new JsonObject { ["cmd"] = cmd, ["error"] = message };
            return Json(obj);
        }

        /// <summary>
        /// A refusal at the HTTP level (status 400) with {"error":...} in the body. Used where the
        /// client reads the reply through its own callback and looks only for a transport error
        /// (Auth, packages, fetch), and where no command can be told from the request.
        /// </summary>
        public static ServerReply BadRequest(string message, string cmd = null)
        {
            var obj = new JsonObject();
            if (cmd != null)
            {
                obj["cmd"] = cmd;
            }
            obj["error"] = message;
            return Json(obj, 400);
        }
    }
}
