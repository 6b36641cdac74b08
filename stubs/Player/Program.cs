// Stand-in for the engine's player: starts the game on the engine stand-in and plays it from commands on
// standard input (see README.md). No game logic here.
using System;
using System.Globalization;
using UnityEngine;

namespace Player {
	public static class Program {
		const string FirstScene = "Title";
		const string Help = "commands: press NAME [ID] | tap X Y | drag X1 Y1 X2 Y2 | frames N | show | quit";

		public static int Main(string[] args) {
			// Make sure the game's assembly is loaded, so its scene classes are found by name.
			System.Reflection.Assembly.Load("Game");
			Engine.LoadFirst(args.Length > 0 ? args[0] : FirstScene);
			string line;
			while(!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
				string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if(w.Length == 0 || w[0].StartsWith("#")) continue;
				try {
					if(!Run(w)) break;
				} catch(FormatException) {
					Console.WriteLine(Help);
				} catch(IndexOutOfRangeException) {
					Console.WriteLine(Help);
				}
			}
			return 0;
		}

		/// <summary>One command; false to end.</summary>
		static bool Run(string[] w) {
			switch(w[0]) {
			case "press":
				// NAME may hold spaces ("Return Button"); a last word that is a number is the ID.
				int id;
				bool hasId = w.Length > 2 && int.TryParse(w[w.Length - 1], out id);
				int nameEnd = hasId ? w.Length - 1 : w.Length;
				string name = string.Join(" ", w, 1, nameEnd - 1);
				if(name.Length == 0) throw new FormatException();
				Engine.Press(name, hasId ? int.Parse(w[w.Length - 1]) : (int?)null);
				break;
			case "tap":
				Engine.Tap(F(w[1]), F(w[2]));
				break;
			case "drag":
				Engine.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]));
				break;
			case "frames":
				Engine.Frames(int.Parse(w[1]));
				break;
			case "show":
				Console.Write(Engine.Show());
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine(Help);
				break;
			}
			return true;
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	}
}
