// The start: does the engine's part for the first scene. It creates the scene's objects, the
// game's hub and the login gate, and runs the engine stand-in's frame loop in real time until the
// game quits, or for the seconds given with --seconds.
using System;
using System.Diagnostics;
using System.Threading;
using Common.ObjectManager;
using Login;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			float seconds = float.PositiveInfinity;
			int index = Array.IndexOf(args, "--seconds");
			if (index >= 0 && index + 1 < args.Length)
			{
				seconds = float.Parse(args[index + 1], System.Globalization.CultureInfo.InvariantCulture);
			}
			CreateFirstScene();
			Stopwatch clock = Stopwatch.StartNew();
			while (!Application.quitRequested && Time.unscaledTime < seconds)
			{
				Engine.Frame(Engine.DefaultDeltaTime);
				int wait = (int)(Time.unscaledTime * 1000f - clock.ElapsedMilliseconds);
				if (wait > 0)
				{
					Thread.Sleep(wait);
				}
			}
			Engine.Quit();
			return 0;
		}

		/// <summary>The first scene's objects: the hub, then the login gate.</summary>
		public static void CreateFirstScene()
		{
			new GameObject("ObjectManagerHub").AddComponent<ObjectManagerHub>();
			new GameObject("GateKeeper").AddComponent<GateKeeper>();
		}
	}
}
