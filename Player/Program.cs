// The start: plays the Unity player's part (see ../shared/DESIGN.md). Sets the stand-in's paths and
// the Android channel (--channel NAME, none by default), builds the app scene (or the factory tool's
// with --factory), runs frames in real time and passes the commands typed on stdin to the stand-in's
// input between frames.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

public static class Program
{
    /// <summary>
    /// Commands typed on stdin: the reader thread adds them and the frame loop takes them one at a
    /// time, so the blocking collection is the only state the two threads share.
    /// </summary>
    static readonly BlockingCollection<string> s_Commands = new BlockingCollection<string>();

    public static void Main(string[] args)
    {
        Engine.DataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        Engine.PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
        // The channel name is the argument after --channel; a --channel with nothing after it
        // leaves the channel unset.
        int channel = Array.IndexOf(args, "--channel");
        if (channel >= 0 && channel + 1 < args.Length)
        {
            Engine.Channel = args[channel + 1];
        }
        if (Array.IndexOf(args, "--factory") >= 0)
        {
            FactoryScene.Build();
        }
        else
        {
            AppScene.Build();
        }
        // The thread is a background thread, so a Console.ReadLine that is still blocked cannot
        // keep the process running.
        Thread reader = new Thread(ReadCommands) { IsBackground = true };
        reader.Start();
        // Clock time, in seconds, before which no command is taken: "wait 2" read at 5.0 s sets it
        // to 7.0, and later commands stay queued while frames keep running.
        double waitUntil = 0;
        Stopwatch clock = Stopwatch.StartNew();
        while (!Engine.QuitRequested)
        {
            double frameStart = clock.Elapsed.TotalSeconds;
            string command;
            // At most one command is run per frame, and it runs before that frame's step.
            if (frameStart >= waitUntil && s_Commands.TryTake(out command))
            {
                waitUntil = Execute(command, frameStart);
            }
            Engine.Step();
            // The loop sleeps for whatever is left of the frame's time; a frame that ran over its
            // time starts the next one at once.
            double left = Engine.FrameSeconds - (clock.Elapsed.TotalSeconds - frameStart);
            if (left > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(left));
            }
        }
        Environment.Exit(0);
    }

    static void ReadCommands()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            s_Commands.Add(line);
        }
        // The end of stdin queues a quit behind the lines already read, so a piped command file
        // runs to its last line before the program exits.
        s_Commands.Add("quit");
    }

    /// <summary>Runs one typed command; returns the time before which no next command is taken.</summary>
    static double Execute(string line, double now)
    {
        // The line splits into at most three parts, so the last part keeps its spaces: "type Name
        // hello world" gives arg "Name" and rest "hello world".
        string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            // A blank line prints nothing and sets no wait.
            return 0;
        }
        string arg = parts.Length > 1 ? parts[1] : "";
        string rest = parts.Length > 2 ? parts[2] : "";
        Console.WriteLine("> " + line.Trim());
        try
        {
            switch (parts[0])
            {
                case "ui": Console.WriteLine(Engine.DescribeUI()); break;
                case "click": Report(Engine.Click(arg), arg); break;
                case "type": Report(Engine.Type(arg, rest), arg); break;
                case "key": Engine.Key(arg); break;
                case "swipe": Report(Engine.Swipe(arg, Direction(rest)), arg); break;
                case "camera": Engine.CameraImage(arg); break;
                case "track": Engine.Track(arg); break;
                case "lose": Engine.Lose(); break;
                // The invariant culture makes "0.5" parse the same in any locale; a bad number
                // throws into the catch, and no wait is set.
                case "wait": return now + double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
                case "quit": Environment.Exit(0); break;
                default: Console.WriteLine("commands: ui, click NAME, type NAME TEXT, key NAME, swipe NAME up|down|left|right, camera IMAGE, track TARGET, lose, wait SECONDS, quit"); break;
            }
        }
        catch (Exception e)
        {
            // A failing command, such as a swipe with an unknown direction, prints its message and
            // the frame loop goes on.
            Console.WriteLine("error: " + e.Message);
        }
        return 0;
    }

    static void Report(bool done, string name)
    {
        if (!done)
        {
            Console.WriteLine("not found or not visible: " + name);
        }
    }

    static Vector2 Direction(string dir)
    {
        // Directions are matched without regard to case or surrounding spaces.
        switch (dir.Trim().ToLowerInvariant())
        {
            case "up": return Vector2.up;
            case "down": return Vector2.down;
            case "left": return Vector2.left;
            case "right": return Vector2.right;
            default: throw new ArgumentException("direction is up, down, left or right");
        }
    }
}
