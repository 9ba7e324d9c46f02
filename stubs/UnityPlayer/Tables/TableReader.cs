// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityPlayer.Tables
{
    /// <summary>
    /// Reads a table file. One row a line; '#' starts a comment line.
    ///
    ///   PATH [active=false] [tag=T] [layer=L] [pos=(x,y,z)] [rot=(x,y,z)] [scale=(x,y,z)]
    ///       an object; no indent. PATH is the parent's path, '/', the name ("..." when it has spaces).
    ///   + FULL.TYPE.NAME
    ///       a component on the object above (indented).
    ///   Field = value
    ///       a serialized field or property of the component above (indented).
    ///   clip NAME LENGTH [WRAPMODE] [next=STATE] [trigger=T ...] [TIME:Function[(arg)] ...]
    ///       a clip of the Animation above, or a state of the Animator above (Loop loops it; next and
    ///       trigger are for states), with its events (indented).
    /// </summary>
    public static class TableReader
    {
        public static Table Read(string name, string source, string text)
        {
            var table = new Table { Name = name, Source = source };
            ObjectRow currentObject = null;
            ComponentRow currentComponent = null;
            var lines = text.Replace("\r\n", "\n").Split('\n');

            for (int i = 0; i < lines.Length; i++)
            {
                string raw = lines[i];
                string line = raw.Trim();
                int lineNumber = i + 1;

                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }

                bool indented = char.IsWhiteSpace(raw[0]);

                if (!indented)
                {
                    currentObject = ReadObjectRow(line, lineNumber, source);
                    currentComponent = null;
                    table.Objects.Add(currentObject);
                    continue;
                }

                if (currentObject == null)
                {
                    throw Error(source, lineNumber, "a component or value row before any object row");
                }

                if (line.StartsWith("+", StringComparison.Ordinal))
                {
                    currentComponent = new ComponentRow { TypeName = line.Substring(1).Trim(), Line = lineNumber };
                    currentObject.Components.Add(currentComponent);
                    continue;
                }

                if (currentComponent == null)
                {
                    throw Error(source, lineNumber, "a value row before any component row");
                }

                if (line.StartsWith("clip ", StringComparison.Ordinal) && !line.Substring(5).TrimStart().StartsWith("=", StringComparison.Ordinal))
                {
                    currentComponent.Clips.Add(ReadClipRow(line, lineNumber, source));
                    continue;
                }

                int equals = line.IndexOf('=');

                if (equals <= 0)
                {
                    throw Error(source, lineNumber, "expected 'Field = value'");
                }

                currentComponent.Fields.Add(new FieldRow
                {
                    Name = line.Substring(0, equals).Trim(),
                    Value = line.Substring(equals + 1).Trim(),
                    Line = lineNumber
                });
            }

            return table;
        }

        private static ObjectRow ReadObjectRow(string line, int lineNumber, string source)
        {
            List<string> words = Split(line);
            var row = new ObjectRow { Path = Unquote(words[0]), Line = lineNumber };
            int slash = row.Path.LastIndexOf('/');
            row.Name = slash < 0 ? row.Path : row.Path.Substring(slash + 1);
            row.ParentPath = slash < 0 ? null : row.Path.Substring(0, slash);

            for (int i = 1; i < words.Count; i++)
            {
                int equals = words[i].IndexOf('=');

                if (equals <= 0)
                {
                    throw Error(source, lineNumber, "expected key=value after the object path, got " + words[i]);
                }

                string key = words[i].Substring(0, equals);
                string value = Unquote(words[i].Substring(equals + 1));

                switch (key)
                {
                    case "active": row.Active = bool.Parse(value); break;
                    case "tag": row.Tag = value; break;
                    case "layer": row.Layer = value; break;
                    case "pos": row.Position = value; break;
                    case "rot": row.Rotation = value; break;
                    case "scale": row.Scale = value; break;
                    default: throw Error(source, lineNumber, "unknown object setting " + key);
                }
            }

            return row;
        }

        private static ClipRow ReadClipRow(string line, int lineNumber, string source)
        {
            List<string> words = Split(line);

            if (words.Count < 3)
            {
                throw Error(source, lineNumber, "expected 'clip NAME LENGTH [WRAPMODE] [next=STATE] [trigger=T] [TIME:Function(arg) ...]'");
            }

            var clip = new ClipRow
            {
                Name = Unquote(words[1]),
                Length = float.Parse(words[2], CultureInfo.InvariantCulture),
                Line = lineNumber
            };

            for (int i = 3; i < words.Count; i++)
            {
                string word = words[i];
                int colon = word.IndexOf(':');

                if (word.StartsWith("next=", StringComparison.Ordinal))
                {
                    clip.Next = Unquote(word.Substring("next=".Length));
                    continue;
                }

                if (word.StartsWith("trigger=", StringComparison.Ordinal))
                {
                    clip.Triggers.Add(Unquote(word.Substring("trigger=".Length)));
                    continue;
                }

                if (colon < 0)
                {
                    clip.WrapMode = word;
                    continue;
                }

                var clipEvent = new ClipEventRow { Time = float.Parse(word.Substring(0, colon), CultureInfo.InvariantCulture) };
                string call = word.Substring(colon + 1);
                int open = call.IndexOf('(');

                if (open < 0)
                {
                    clipEvent.Function = call;
                }
                else
                {
                    clipEvent.Function = call.Substring(0, open);
                    clipEvent.Argument = Unquote(call.Substring(open + 1, call.LastIndexOf(')') - open - 1));
                }

                clip.Events.Add(clipEvent);
            }

            return clip;
        }

        /// <summary>
        /// Splits on white space outside quotes and brackets.
        /// </summary>
        internal static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            int depth = 0;
            bool quoted = false;

            foreach (char c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && (c == '(' || c == '[' || c == '{'))
                {
                    depth++;
                }
                else if (!quoted && (c == ')' || c == ']' || c == '}'))
                {
                    depth--;
                }

                if (char.IsWhiteSpace(c) && !quoted && depth == 0)
                {
                    if (word.Length > 0)
                    {
                        words.Add(word.ToString());
                        word.Clear();
                    }

                    continue;
                }

                word.Append(c);
            }

            if (word.Length > 0)
            {
                words.Add(word.ToString());
            }

            return words;
        }

        internal static string Unquote(string value)
        {
            value = value.Trim();

            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
            {
                return value.Substring(1, value.Length - 2);
            }

            return value;
        }

        private static FormatException Error(string source, int line, string message)
        {
            return new FormatException(string.Format("{0}:{1}: {2}", source, line, message));
        }
    }
}
