// Stand-in for the game's server: the real one is not on these machines.
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Small helpers for building replies.
    /// </summary>
    public static class JsonOut
    {
        /// <summary>
        /// A number written with a decimal point ("1.0", not "1"), for the fields the client
        /// reads as float or double.
        /// </summary>
        public static JsonNode Float(double value)
        {
            var text = value.ToString("0.0###############", CultureInfo.InvariantCulture);
            return JsonNode.Parse(text);
        }

        public static JsonArray Array(params JsonNode[] items)
        {
            var array = new JsonArray();
            foreach (var item in items)
            {
                if (item != null)
                {
                    array.Add(item);
                }
            }
            return array;
        }

        public static JsonArray Strings(System.Collections.Generic.IEnumerable<string> items)
        {
            var array = new JsonArray();
            foreach (var item in items)
            {
                array.Add(item);
            }
            return array;
        }

        public static int ToInt(long value)
        {
            if (value > int.MaxValue) return int.MaxValue;
            if (value < int.MinValue) return int.MinValue;
            return (int)value;
        }
    }
}
