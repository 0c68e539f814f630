// The start: registers the scenes, loads the garage, then plays typed commands from a file or the console.
using System;
using System.IO;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		Scenes.RegisterAll();
		EngineHost.LoadFirst("Car_Selection_Inbuilt");
		EngineHost.Run(1f);
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		string line;
		while (!Commands.Quit && !EngineHost.QuitRequested && (line = input.ReadLine()) != null) {
			if (line.Trim() == "") continue;
			Console.WriteLine("> " + line);
			string said = Commands.Execute(line);
			if (said != "") Console.WriteLine(said);
		}
	}
}
