// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// A log, client error, analytics event or push registration the server received, kept for tests to read back.
    /// </summary>
    public sealed class RecordedEntry
    {
        public RecordedEntry(string command, string userId, IReadOnlyList<KeyValuePair<string, string>> fields, DateTime time)
        {
            Command = command;
            UserId = userId;
            Fields = fields;
            Time = time;
        }

        public string Command { get; }

        public string UserId { get; }

        public IReadOnlyList<KeyValuePair<string, string>> Fields { get; }

        public DateTime Time { get; }

        public string Get(string key)
        {
            foreach (var pair in Fields)
            {
                if (pair.Key == key)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        public override string ToString()
        {
            return Command + " " + UserId + " " + string.Join(" ", Fields);
        }
    }
}
