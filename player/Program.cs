// The start: plays Unity's part. It builds the scenes from the scene table, loads Logo, runs frames
// in real time, prints the log and reads one command a line from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static void Main()
		{
			BlockingCollection<string> input = new BlockingCollection<string>();
			new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
					input.Add(line);
				input.Add(null);
			}) { IsBackground = true }.Start();

			Scenes.Register();
			Commands commands = new Commands();
			commands.Wait = seconds => RunRealTime(seconds);
			Engine.LoadFirst("Logo");
			while (!commands.Quit)
			{
				RunRealTime(Engine.DeltaTime);
				if (input.TryTake(out string line))
				{
					if (line == null)
						break;
					Console.WriteLine("> " + line);
					commands.Execute(line);
				}
			}
		}

		private static void RunRealTime(float seconds)
		{
			Stopwatch clock = Stopwatch.StartNew();
			for (int frame = 1; frame * Engine.DeltaTime <= seconds + 1e-4f; ++frame)
			{
				Engine.Frame();
				int ahead = (int)(frame * Engine.DeltaTime * 1000f - clock.ElapsedMilliseconds);
				if (ahead > 0)
					Thread.Sleep(ahead);
			}
		}
	}
}
