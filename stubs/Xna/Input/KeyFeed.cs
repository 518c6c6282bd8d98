// Stand-in for XNA Framework 1.0: the console keyboard that plays the game pads (not an XNA type).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Keys of the console, queued by a reader thread or by tests, press pad controls. A lower-case
    /// key presses its control for 0.2 s of the frames' clock (a repeat extends it); its upper case
    /// toggles a hold.
    /// </summary>
    internal static class KeyFeed
    {
        internal const int Up = 0, Left = 1, Down = 2, Right = 3, A = 4, B = 5, X = 6, Y = 7,
            LeftShoulder = 8, RightShoulder = 9, Start = 10, Back = 11, ControlCount = 12;

        // Each player's keys, in the order of the controls above.
        static readonly string[] keys = { "wasdjkuiqe\r\u001b", "tfghvbnmrypo" };
        static readonly TimeSpan PressTime = TimeSpan.FromSeconds(0.2);

        static readonly ConcurrentQueue<char> queue = new ConcurrentQueue<char>();
        static readonly TimeSpan[,] pressedUntil = new TimeSpan[keys.Length, ControlCount];
        static readonly bool[,] held = new bool[keys.Length, ControlCount];
        static Thread reader;

        /// <summary>
        /// The frames' clock (TotalRealTime of the current frame), set by the game loop.
        /// </summary>
        internal static TimeSpan Now;

        internal static void Push(char c)
        {
            queue.Enqueue(c);
        }

        /// <summary>
        /// A game that starts finds its pads idle; keys already queued still count.
        /// </summary>
        internal static void Reset()
        {
            Array.Clear(pressedUntil);
            Array.Clear(held);
        }

        /// <summary>
        /// The controls of a pad pressed now (all released for a pad no key plays).
        /// </summary>
        internal static bool[] Pressed(int player)
        {
            char c;
            while (queue.TryDequeue(out c))
            {
                Apply(c);
            }
            bool[] pressed = new bool[ControlCount];
            if (player < keys.Length)
            {
                for (int i = 0; i < ControlCount; i++)
                {
                    pressed[i] = held[player, i] || Now < pressedUntil[player, i];
                }
            }
            return pressed;
        }

        static void Apply(char c)
        {
            bool toggle = char.IsUpper(c);
            char key = c == '\n' ? '\r' : char.ToLowerInvariant(c);
            for (int player = 0; player < keys.Length; player++)
            {
                int control = keys[player].IndexOf(key);
                if (control < 0)
                {
                    continue;
                }
                if (toggle)
                {
                    held[player, control] = !held[player, control];
                }
                else
                {
                    pressedUntil[player, control] = Now + PressTime;
                }
            }
        }

        /// <summary>
        /// Starts the thread that feeds the console's keys (once): keys of a terminal, or the
        /// characters of redirected standard input. It ends quietly with the input or without a console.
        /// </summary>
        internal static void StartConsoleReader()
        {
            if (reader != null)
            {
                return;
            }
            reader = new Thread(ReadConsole);
            reader.IsBackground = true;
            reader.Start();
        }

        static void ReadConsole()
        {
            try
            {
                if (Console.IsInputRedirected)
                {
                    for (int c = Console.In.Read(); c >= 0; c = Console.In.Read())
                    {
                        Push((char)c);
                    }
                }
                else
                {
                    while (true)
                    {
                        char c = Console.ReadKey(true).KeyChar;
                        if (c != '\0')
                        {
                            Push(c);
                        }
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (IOException)
            {
            }
        }
    }
}
