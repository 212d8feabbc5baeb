using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Plays Unity's part for the program on this machine, without a screen: starts the stand-in
	/// servers, boots "SceneBooting" and runs frames, reading one command a line from standard
	/// input between frames. The program's own log goes to standard error.
	/// </summary>
	public static class Program
	{
		const string Help =
			"Commands: screen | press <path> | type <path> <text> | key <KeyCode> | wait <frames> | help | quit\n" +
			"(a frame is the real time it took, at most 30 a second; 'screen' lists the dialogs, their labels, buttons and inputs)";

		public static int Main(string[] args)
		{
			// The Unity stand-in keeps its files (Resources, saved data) in ./UnityData.
			Directory.SetCurrentDirectory(AppContext.BaseDirectory);
			TextWriter output = Console.Out;
			Console.SetOut(Console.Error);

			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
					lines.Add(line);
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();

			using (GameHost host = GameHost.Start(Array.IndexOf(args, "--fresh") >= 0))
			{
				host.RealTime = true;
				output.WriteLine(Help);
				while (!StandInHost.QuitRequested)
				{
					string line;
					if (!lines.TryTake(out line))
					{
						if (lines.IsCompleted)
							break;
						host.Step(1);
						continue;
					}
					if (!Run(host, line.Trim(), output))
						break;
				}
			}
			return 0;
		}

		/// <summary>Runs one command; false for quit.</summary>
		static bool Run(GameHost host, string line, TextWriter output)
		{
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
			string error = null;
			int frames;
			switch (command)
			{
				case "":
					return true;
				case "quit":
					return false;
				case "help":
					output.WriteLine(Help);
					return true;
				case "screen":
					output.Write(host.Screen());
					return true;
				case "wait":
					host.Step(int.TryParse(rest, out frames) ? frames : 30);
					return true;
				case "press":
					error = host.Press(rest);
					break;
				case "key":
					// A key pressed for one frame (Escape is a phone's back key).
					KeyCode key;
					if (Enum.TryParse(rest, out key))
						StandInHost.PressKey(key);
					else
						error = "no key " + rest;
					break;
				case "type":
					// The path may hold spaces: the longest start of the line that names an input is the path.
					error = "no input in: " + rest;
					for (int end = rest.LastIndexOf(' '); end > 0; end = rest.LastIndexOf(' ', end - 1))
					{
						if (host.Find(rest.Substring(0, end)) != null)
						{
							error = host.Type(rest.Substring(0, end), rest.Substring(end + 1));
							break;
						}
					}
					break;
				default:
					error = "unknown command '" + command + "' (help lists them)";
					break;
			}
			output.WriteLine(error ?? "ok");
			return true;
		}
	}
}
