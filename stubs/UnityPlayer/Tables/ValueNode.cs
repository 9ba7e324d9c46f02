// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityPlayer.Tables
{
    /// <summary>
    /// A serialized value as written in a table. What it becomes depends on the field's type:
    ///   12, 0.5, true, Normal, "text"   numbers, booleans, enum names, strings
    ///   (1, 0.5, 0)                      Vector2/3/4, Quaternion (x,y,z,w), Color (r,g,b[,a])
    ///   @Path/To/Object                  an object of this table: the GameObject, its Transform or
    ///                                    its component of the field's type
    ///   prefab:Prefabs/NAME              a prefab table (Tables/Prefabs/NAME, or Resources/Prefabs/NAME)
    ///   topbar_money_up                  for an asset field (AudioClip, Sprite, Material, ...): a
    ///                                    blank placeholder asset of that name
    ///   [a, b, c]                        an array or List of the above
    ///   {Field: value, ...}              a plain serializable class or struct
    ///   @Path => Full.Type.Method        a persistent call of a UnityEvent (in a list)
    ///   @Path => Full.Type.Method "3"    the same with the call's static argument
    ///   @Path => Full.Type.Method @Other the same with an object of this table as the argument
    ///   null                             null
    /// </summary>
    public sealed class ValueNode
    {
        public enum NodeKind
        {
            Scalar,
            Tuple,
            List,
            Struct,
            Reference,
            Call,
            Prefab,
            Null
        }

        public NodeKind Kind;
        public string Text;
        public bool Quoted;
        public string Method;
        public string Argument;
        public bool ArgumentIsReference;
        public readonly List<ValueNode> Items = new List<ValueNode>();
        public readonly List<KeyValuePair<string, ValueNode>> Members = new List<KeyValuePair<string, ValueNode>>();

        public static ValueNode Parse(string text)
        {
            var parser = new Parser(text);
            ValueNode node = parser.ParseNode();
            parser.SkipSpace();

            if (!parser.AtEnd)
            {
                throw new FormatException("unexpected text after the value: " + parser.Rest);
            }

            return node;
        }

        /// <summary>
        /// Recursive descent over one value's text.
        /// </summary>
        private sealed class Parser
        {
            private readonly string _text;
            private int _position;

            public Parser(string text)
            {
                _text = text;
            }

            public bool AtEnd
            {
                get { return _position >= _text.Length; }
            }

            public string Rest
            {
                get { return _text.Substring(_position); }
            }

            public ValueNode ParseNode()
            {
                SkipSpace();

                if (AtEnd)
                {
                    return new ValueNode { Kind = NodeKind.Scalar, Text = string.Empty };
                }

                char c = _text[_position];

                if (c == '[')
                {
                    var list = new ValueNode { Kind = NodeKind.List };
                    _position++;
                    ReadItems(']', () => list.Items.Add(ParseNode()));
                    return list;
                }

                if (c == '(')
                {
                    var tuple = new ValueNode { Kind = NodeKind.Tuple };
                    _position++;
                    ReadItems(')', () => tuple.Items.Add(ParseNode()));
                    return tuple;
                }

                if (c == '{')
                {
                    var structure = new ValueNode { Kind = NodeKind.Struct };
                    _position++;
                    ReadItems('}', () =>
                    {
                        string name = ReadWord(":").Trim();
                        Expect(':');
                        structure.Members.Add(new KeyValuePair<string, ValueNode>(name, ParseNode()));
                    });
                    return structure;
                }

                if (c == '"')
                {
                    return ReadQuoted();
                }

                string word = ReadWord(",])}").Trim();

                if (word.StartsWith("@", StringComparison.Ordinal))
                {
                    int arrow = word.IndexOf("=>", StringComparison.Ordinal);

                    if (arrow < 0)
                    {
                        return new ValueNode { Kind = NodeKind.Reference, Text = TableReader.Unquote(word.Substring(1)) };
                    }

                    string method = word.Substring(arrow + 2).Trim();
                    int space = method.IndexOf(' ');
                    string argument = space < 0 ? null : method.Substring(space + 1).Trim();
                    bool isReference = argument != null && argument.StartsWith("@", StringComparison.Ordinal);

                    return new ValueNode
                    {
                        Kind = NodeKind.Call,
                        Text = TableReader.Unquote(word.Substring(1, arrow - 1)),
                        Method = space < 0 ? method : method.Substring(0, space),
                        Argument = argument == null ? null : TableReader.Unquote(isReference ? argument.Substring(1) : argument),
                        ArgumentIsReference = isReference
                    };
                }

                if (word.StartsWith("prefab:", StringComparison.Ordinal))
                {
                    return new ValueNode { Kind = NodeKind.Prefab, Text = word.Substring("prefab:".Length).Trim() };
                }

                if (word == "null")
                {
                    return new ValueNode { Kind = NodeKind.Null };
                }

                return new ValueNode { Kind = NodeKind.Scalar, Text = word };
            }

            public void SkipSpace()
            {
                while (!AtEnd && char.IsWhiteSpace(_text[_position]))
                {
                    _position++;
                }
            }

            private ValueNode ReadQuoted()
            {
                var builder = new StringBuilder();
                _position++;

                while (!AtEnd && _text[_position] != '"')
                {
                    if (_text[_position] == '\\' && _position + 1 < _text.Length)
                    {
                        _position++;
                        builder.Append(_text[_position] == 'n' ? '\n' : _text[_position]);
                    }
                    else
                    {
                        builder.Append(_text[_position]);
                    }

                    _position++;
                }

                Expect('"');
                return new ValueNode { Kind = NodeKind.Scalar, Text = builder.ToString(), Quoted = true };
            }

            private void ReadItems(char close, Action readItem)
            {
                SkipSpace();

                if (!AtEnd && _text[_position] == close)
                {
                    _position++;
                    return;
                }

                while (true)
                {
                    readItem();
                    SkipSpace();

                    if (AtEnd)
                    {
                        throw new FormatException("missing '" + close + "' in " + _text);
                    }

                    if (_text[_position] == close)
                    {
                        _position++;
                        return;
                    }

                    Expect(',');
                }
            }

            /// <summary>
            /// Reads up to a stop character outside quotes, so a quoted path (@"Main Camera") stays whole.
            /// </summary>
            private string ReadWord(string stops)
            {
                int start = _position;
                bool quoted = false;

                while (!AtEnd && (quoted || stops.IndexOf(_text[_position]) < 0))
                {
                    if (_text[_position] == '"')
                    {
                        quoted = !quoted;
                    }

                    _position++;
                }

                return _text.Substring(start, _position - start);
            }

            private void Expect(char c)
            {
                SkipSpace();

                if (AtEnd || _text[_position] != c)
                {
                    throw new FormatException("expected '" + c + "' in " + _text);
                }

                _position++;
            }
        }
    }
}
