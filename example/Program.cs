/*
 * Main resolves a data directory from an optional --data argument, creates it and starts the host
 * there. It then reads standard input line by line until the input ends or the engine asks to
 * quit. Each non-blank line that does not begin with # is echoed after "> " and handed to Run,
 * which picks a HostCommands or DemoScenes call by its first word. Any exception a command throws
 * is printed after "! ", and the loop carries on with the next line.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Starts the game in the engine stand-in at its title scene and runs it, reading commands on
	/// standard input until it ends. The game's log is printed one line each.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataPath = Path.GetFullPath("data");
			// The loop stops one short of the end so args[i + 1] always exists; a trailing --data
			// is ignored, and when the flag is repeated the last one wins.
			for (int i = 0; i < args.Length - 1; i++)
			{
				if (args[i] == "--data")
				{
					dataPath = Path.GetFullPath(args[i + 1]);
				}
			}
			Directory.CreateDirectory(dataPath);
			Host.Start(dataPath);

			string line;
			while ((line = Console.ReadLine()) != null && !EngineHost.QuitRequested)
			{
				// RemoveEmptyEntries collapses runs of spaces, so "tap  Btn" gives the same two
				// words as "tap Btn".
				string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#"))
				{
					continue;
				}
				Console.WriteLine("> " + line.Trim());
				try
				{
					// A missing word or a malformed number throws here, and the catch below
					// reports it without ending the session.
					Run(words);
				}
				catch (Exception e)
				{
					Console.WriteLine("! " + e.Message);
				}
			}
			return 0;
		}

		static void Run(string[] words)
		{
			// Everything after the command word, joined by single spaces; null when the command
			// stands alone.
			string rest = words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : null;
			switch (words[0])
			{
				case "wait":
					HostCommands.Wait(Number(words[1]));
					break;
				case "tap":
					HostCommands.Tap(rest);
					break;
				case "drag":
					// The last two words are the coordinates and everything between is the name,
					// so "drag Btn Start 1 2" drags "Btn Start" to 1, 2.
					HostCommands.Drag(string.Join(" ", words, 1, words.Length - 3), Number(words[words.Length - 2]), Number(words[words.Length - 1]));
					break;
				case "touch":
					HostCommands.Touch(Number(words[1]), Number(words[2]));
					break;
				case "move":
					HostCommands.Move(Number(words[1]), Number(words[2]));
					break;
				case "release":
					HostCommands.Release();
					break;
				case "pinch":
					// The second number is optional and defaults to 0.
					HostCommands.Pinch(Number(words[1]), words.Length > 2 ? Number(words[2]) : 0);
					break;
				case "key":
					// The key name is parsed ignoring case, so "space" and "Space" both work.
					HostCommands.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					break;
				case "show":
					Console.Write(HostCommands.Show(rest));
					break;
				case "load":
					DemoScenes.Load(rest);
					break;
				default:
					Console.WriteLine("! unknown command: " + words[0] + " (wait, tap, drag, touch, move, release, pinch, key, show, load)");
					break;
			}
		}

		static float Number(string word)
		{
			// Invariant culture makes "0.5" parse the same on every locale.
			return float.Parse(word, CultureInfo.InvariantCulture);
		}
	}
}
