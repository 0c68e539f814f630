// The test fixture: a fresh player in a save folder of its own, the example's scenes, typed commands.
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game {
	public static StringWriter Log;

	// A new save folder, an optional save file (as the game writes it), then the garage after `seconds`.
	public static void Start(PlayerData save = null, float seconds = 1.1f) {
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		if (EngineHost.DataPath.Contains("game-tests-")) Directory.Delete(EngineHost.DataPath, true);
		Directory.CreateDirectory(dir);
		EngineHost.DataPath = dir;
		if (save != null)
			using (FileStream f = File.Create(SavePath)) new XmlSerializer(typeof(PlayerData)).Serialize(f, save);
		Restart(seconds);
	}

	// The game started again on the same save folder.
	public static void Restart(float seconds = 1.1f) {
		EngineHost.Reset();
		Log = new StringWriter();
		EngineHost.Log = Log;
		EngineHost.ClearScenes();
		Scenes.RegisterAll();
		EngineHost.LoadFirst("Car_Selection_Inbuilt");
		EngineHost.Run(seconds);
	}

	public static PlayerData Player(int coins, params string[] cars) {
		return new PlayerData { coins = coins, ListOfCars = cars.Select(c => new MyCarInfo { GameObjectName = c }).ToArray() };
	}

	public static string SavePath { get { return Path.Combine(EngineHost.DataPath, "playerInfo.xml"); } }

	public static PlayerData Saved() {
		using (FileStream f = File.OpenRead(SavePath)) return (PlayerData)new XmlSerializer(typeof(PlayerData)).Deserialize(f);
	}

	// Commands that must just work (they say nothing when they do).
	public static void Do(params string[] lines) {
		foreach (string line in lines) {
			string said = Commands.Execute(line);
			Assert.True(said == "", line + " -> " + said);
		}
	}

	// The selected car through PrepCar into a track of a game mode ("Drift", "Drift1").
	public static void Race(string menu, string track, float seconds = 0.5f) {
		Do("click Canvas/CarSelection/Select", "wait 0.5", "click Canvas/MainMenu/" + menu,
			"click Canvas/GameMode" + (menu == "Highway" ? "HighwayRun" : menu) + "/" + track + "Button", "wait " + seconds);
		Assert.Equal(track, Application.loadedLevelName);
	}

	public static GameObject Find(string path) { GameObject g = Commands.Find(path); Assert.True(g, path + " missing"); return g; }
	public static T Get<T>(string path) where T : Component { return Find(path).GetComponent<T>(); }
	public static bool Active(string path) { return Find(path).activeInHierarchy; }
	public static string Text(string path) { return Get<UnityEngine.UI.Text>(path).text; }
	public static float Light(string path) { return Get<Light>(path).intensity; }
	public static GameObject Car { get { return Find("SelectedCar"); } }

	public static void NoErrors() { Assert.True(EngineHost.ErrorCount == 0, Log.ToString()); }

	// A file of the repository (the example's cloud snapshot), found from the test's folder up.
	public static string RepoFile(string name) {
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, name))) return Path.Combine(d.FullName, name);
		throw new FileNotFoundException(name);
	}
}
