// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityPlayer.Tables;

namespace UnityPlayer
{
    /// <summary>
    /// The Unity player's part: loads the first scene, hands scenes and prefabs to the engine from
    /// the tables, runs frames and carries out typed commands. One player at a time (the engine's
    /// state is static); tests drive it in-process through Start, Run and Frames.
    /// </summary>
    public sealed class Player
    {
        /// <summary>
        /// Frames run after each command when input is piped (a wait runs all of its own).
        /// </summary>
        public const int FramesAfterCommand = 5;

        private const string Commands = "commands: click NAME [#N], drag NAME DX DY, key KEYCODE, wait SECONDS, pause, resume, show, quit";

        private readonly PlayerOptions _options;
        private readonly TableStore _tables = new TableStore();

        private Player(PlayerOptions options)
        {
            _options = options;
        }

        public PlayerOptions Options
        {
            get { return _options; }
        }

        public TableStore Tables
        {
            get { return _tables; }
        }

        public bool HasQuit { get; private set; }

        public static Player Start(params string[] args)
        {
            return Start(PlayerOptions.Parse(args));
        }

        /// <summary>
        /// Resets the engine, hooks the tables in and loads the first scene (its Awake and OnEnable
        /// run now; Start runs before the first frame's Update).
        /// </summary>
        public static Player Start(PlayerOptions options)
        {
            var player = new Player(options);
            string dataFolder = options.DataFolderOrDefault();
            Directory.CreateDirectory(dataFolder);

            PlayerLoop.Reset();
            Placeholders.Clear();
            Pointer.Reset();
            PlayerLoop.DataFolder = dataFolder;
            PlayerLoop.ResourcesFolder = options.ResourcesFolderOrDefault();
            PlayerLoop.SceneLoader = player._tables.LoadScene;
            PlayerLoop.ResourceLoader = player._tables.LoadResource;

            Debug.Log("[player] data folder " + dataFolder + ", resources " + PlayerLoop.ResourcesFolder);

            // The platform hands the link the app was opened from to the Facebook SDK, whose deep
            // link the game asks for once its lobby is up.
            FB.DeepLink = options.Link;

            if (options.Link != null)
            {
                Debug.Log("[player] started from the link " + options.Link);
            }

            PlayerLoop.LoadScene(TableStore.FirstScene, false);
            return player;
        }

        /// <summary>
        /// Runs n frames.
        /// </summary>
        public void Frames(int n)
        {
            for (int i = 0; i < n && !HasQuit; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame; once the game called Application.Quit the app quits after that frame.
        /// </summary>
        private void Frame()
        {
            PlayerLoop.Frame();

            if (PlayerLoop.QuitRequested)
            {
                Quit();
            }
        }

        /// <summary>
        /// Runs frames until <paramref name="seconds"/> of game time have passed.
        /// </summary>
        public void Wait(float seconds)
        {
            float end = Time.time + seconds;

            while (Time.time < end && !HasQuit)
            {
                Frame();
            }
        }

        /// <summary>
        /// Carries out one typed command and gives what it printed (logs included). With
        /// <paramref name="framesAfter"/>, runs that many frames after it, as with piped input.
        /// </summary>
        public string Run(string command, int framesAfter = FramesAfterCommand)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter(CultureInfo.InvariantCulture);
            Console.SetOut(new TeeWriter(console, output));

            try
            {
                // A wait runs its own frames and no more.
                if (Execute(command.Trim()) && framesAfter > 0)
                {
                    Frames(framesAfter);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[player] " + command + ": " + e);
            }
            finally
            {
                Console.SetOut(console);
            }

            return output.ToString();
        }

        /// <summary>
        /// Carries out the command; false when the frames after it are not to run (a wait, a quit,
        /// an empty line).
        /// </summary>
        private bool Execute(string command)
        {
            if (command.Length == 0 || command.StartsWith("#", StringComparison.Ordinal))
            {
                return false;
            }

            int space = command.IndexOf(' ');
            string verb = space < 0 ? command : command.Substring(0, space);
            string argument = space < 0 ? string.Empty : command.Substring(space + 1).Trim();

            switch (verb)
            {
                case "click":
                    Click(argument);
                    break;
                case "drag":
                    Drag(argument);
                    break;
                case "key":
                    Key(argument);
                    break;
                case "wait":
                    Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                    Console.WriteLine("[player] time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
                    return false;
                case "pause":
                    PlayerLoop.SendApplicationPause(true);
                    break;
                case "resume":
                    PlayerLoop.SendApplicationPause(false);
                    break;
                case "show":
                    Console.Write(SceneView.Show());
                    break;
                case "quit":
                    Quit();
                    return false;
                default:
                    Console.WriteLine("[player] unknown command '" + verb + "'; " + Commands);
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The object that a typed name means: of the active objects it names, the Nth with
        /// "NAME #N", else the first that the hit tests reach and a camera shows (as a person takes
        /// the one on the screen), else the first they reach, else the first. Says what the command
        /// takes (its path, and its number if the name has more objects).
        /// </summary>
        private static GameObject Target(string verb, string name)
        {
            int index;
            int hash = name.LastIndexOf(" #", StringComparison.Ordinal);

            if (hash < 0 || !int.TryParse(name.Substring(hash + 2), NumberStyles.None, CultureInfo.InvariantCulture, out index))
            {
                index = 0;
                hash = name.Length;
            }

            List<GameObject> found = SceneView.FindActive(name.Substring(0, hash).TrimEnd()).ToList();
            GameObject target = index > 0 ? found.ElementAtOrDefault(index - 1)
                : found.FirstOrDefault(g => Pointer.Hits(g) && Pointer.ScreenPoint(g) != null) ?? found.FirstOrDefault(Pointer.Hits) ?? found.FirstOrDefault();

            Console.WriteLine("[player] " + (target == null ? verb + ": no active object " + name
                : verb + " " + SceneView.PathOf(target) + (found.Count > 1 ? " #" + (found.IndexOf(target) + 1) : string.Empty)));
            return target;
        }

        private void Click(string name)
        {
            GameObject target = Target("click", name);

            if (target == null)
            {
                return;
            }

            if (!Pointer.Press(target))
            {
                Console.WriteLine("[player] click: the hit tests do not reach it (no collider on)");
                return;
            }

            Frame();

            if (!HasQuit)
            {
                Pointer.Release(target);
            }
        }

        /// <summary>
        /// A touch put down where the object shows on the screen, moved by (DX, DY) pixels, a pixel a
        /// frame as a steady finger, and lifted in the frame after: the mouse input that the game's
        /// input dispatcher (its scroll views) and input camera read.
        /// </summary>
        private void Drag(string argument)
        {
            string[] words = argument.Split(' ');
            float dx, dy;

            if (words.Length < 3 || !float.TryParse(words[words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                || !float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
            {
                Console.WriteLine("[player] drag: NAME DX DY, e.g. drag Lobby/ScrollView -100 0");
                return;
            }

            GameObject target = Target("drag", string.Join(" ", words, 0, words.Length - 2));

            if (target == null)
            {
                return;
            }

            Vector3? start = Pointer.ScreenPoint(target);

            if (start == null)
            {
                Console.WriteLine("[player] drag: it is not on the screen");
                return;
            }

            var delta = new Vector3(dx, dy, 0f);
            int steps = Math.Max((int) Math.Ceiling(delta.magnitude), 1);
            PlayerLoop.SetMouseButton(0, true);

            for (int i = 0; i <= steps && !HasQuit; i++)
            {
                PlayerLoop.SetMousePosition(start.Value + delta * i / steps);
                Frame();
            }

            PlayerLoop.SetMouseButton(0, false);
        }

        private void Key(string keyName)
        {
            KeyCode key;

            if (!Enum.TryParse(keyName, true, out key))
            {
                Console.WriteLine("[player] key: no key code " + keyName);
                return;
            }

            PlayerLoop.PressKey(key);
        }

        /// <summary>
        /// Quits as the Unity player does: OnApplicationQuit to every behaviour, then no more frames.
        /// </summary>
        public void Quit()
        {
            if (HasQuit)
            {
                return;
            }

            PlayerLoop.SendApplicationQuit();
            HasQuit = true;
        }

        /// <summary>
        /// Writes to two writers: the console and the command's captured output.
        /// </summary>
        private sealed class TeeWriter : TextWriter
        {
            private readonly TextWriter _first;
            private readonly TextWriter _second;

            public TeeWriter(TextWriter first, TextWriter second)
            {
                _first = first;
                _second = second;
            }

            public override Encoding Encoding
            {
                get { return _first.Encoding; }
            }

            public override void Write(char value)
            {
                _first.Write(value);
                _second.Write(value);
            }

            public override void Write(string value)
            {
                _first.Write(value);
                _second.Write(value);
            }

            public override void WriteLine(string value)
            {
                _first.WriteLine(value);
                _second.WriteLine(value);
            }

            public override void Flush()
            {
                _first.Flush();
                _second.Flush();
            }
        }
    }
}
