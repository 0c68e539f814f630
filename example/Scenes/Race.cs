// The driving scenes: free drive (drift, burnout, highway), the drag strip and the AI race.
using UnityEngine;

public static partial class Scenes {
	// Ground top sits this far under the position PrepCar gives the car, so it drops onto its wheels.
	const float Drop = 0.3f;

	// Level manager, cameras pointed at the car by the level manager, scene reset, race canvas and settings.
	static StartLevel RaceCommon() {
		StartLevel level = B.Go("Scene Objects").Add<StartLevel>();
		B.Go("SceneReset").Add<RCCReset_Scene>();
		GameObject cam = B.Go("Main Camera");
		cam.tag = "MainCamera";
		cam.Add<Camera>();
		cam.Add<RCCCarCamera>();
		RCCCarCameraConfig cfg = cam.Add<RCCCarCameraConfig>();
		cfg.distance = 7; cfg.height = 2;
		foreach (string n in "TopCamera OrbitCamera FixedCamera".Split(' ')) {
			GameObject g = B.Go(n);
			g.Add<Camera>().enabled = false;
			if (n == "TopCamera") g.Add<TopCamera>();
			else if (n == "OrbitCamera") g.Add<RCCCameraOrbit>();
			else g.Add<RCCChildFixedCam>();
		}
		Transform c = B.Canvas("Canvas").transform;
		level.LevelText = B.Txt(c, "LevelText");
		// The race menu's end button: nothing else ends a free-drive run.
		B.Btn(c, "EndRace", "End", level.GameOver);
		B.Btn(c, "SettingsButton", "Settings", Settings(c).ShowPanel);
		return level;
	}

	static void FreeDrive(float x, float y, float z) {
		B.Ground(x, y - Drop, z, 2000, 2000);
		RaceCommon();
	}

	// Drag strip along +z from the car's place (310, 1, -5); beams at their distances from the start line.
	static void Drag() {
		float gy = 1 - Drop, line = -2.5f, x = 310, ai = 316;
		B.Ground(313, gy, 380, 40, 1000);
		StartLevel level = RaceCommon();
		DragTiming dt = B.Go("DragTiming").Add<DragTiming>();
		dt.LevelManager = level;
		Transform beams = B.Go("Beams").transform;
		DragTrigger Beam(string name, float z0, float z1) {
			BoxCollider b = B.Box(name, beams, new Vector3(x, gy + 1, (z0 + z1) / 2), new Vector3(4, 2, z1 - z0), true);
			DragTrigger t = b.Add<DragTrigger>();
			t.TimingSystem = dt; t.LevelControl = level;
			return t;
		}
		Beam("Stage1", -4.4f, line - 0.3f);
		Beam("Stage2", -3.6f, line - 0.3f);
		dt.RedlightDetect = Beam("RedlightDetect", line - 0.3f, line + 0.5f).gameObject;
		dt.RedlightDetect.SetActive(false);
		foreach (string s in "RT:0.2 60ft:18.288 330ft:100.584 1/8Mile:201.168 1000ft:304.8 Finish:402.336".Split(' ')) {
			float d = B.F(s.Split(':')[1]);
			Beam(s.Split(':')[0], line + d - 0.1f, line + d + 0.1f);
		}
		dt.StartBlocker = B.Box("StartBlocker", null, new Vector3(x, gy + 0.75f, line + 1), new Vector3(3, 1.5f, 0.2f)).gameObject;
		dt.StartBlockerAI = B.Box("StartBlockerAI", null, new Vector3(ai, gy + 0.75f, line + 1), new Vector3(3, 1.5f, 0.2f)).gameObject;

		Transform tree = B.Go("Tree", null, 313, gy + 2, line).transform;
		dt.Stage1_1 = B.Lt(tree, "Stage1_1"); dt.Stage1_2 = B.Lt(tree, "Stage1_2");
		dt.Stage2_1 = B.Lt(tree, "Stage2_1"); dt.Stage2_2 = B.Lt(tree, "Stage2_2");
		dt.Light3 = B.Lt(tree, "Light3"); dt.Light2 = B.Lt(tree, "Light2"); dt.Light1 = B.Lt(tree, "Light1");
		dt.LightGo = B.Lt(tree, "LightGo"); dt.LightRed = B.Lt(tree, "LightRed");

		Canvas slip = B.Canvas("Timeslip");
		slip.enabled = false;
		dt.Timeslip = slip.gameObject;
		Transform ts = slip.transform;
		dt.TextTimeRT = B.Txt(ts, "TimeRT"); dt.TextTime60ft = B.Txt(ts, "Time60ft"); dt.TextTime330ft = B.Txt(ts, "Time330ft");
		dt.TextTime18 = B.Txt(ts, "Time18"); dt.TextSpeedMPH18 = B.Txt(ts, "SpeedMPH18"); dt.TextTime1000 = B.Txt(ts, "Time1000");
		dt.TextTime14 = B.Txt(ts, "Time14"); dt.TextSpeedMPH14 = B.Txt(ts, "SpeedMPH14");
		B.Btn(ts, "Continue", "Continue", level.GameOver);

		Transform lane = B.Go("AIWaypoints").transform;
		for (int z = 20; z <= 500; z += 60) B.Go("WP" + z, lane, ai, gy, z);
		SAICSmartAICar car = Cars.AICar("AICar", null, ai, gy, -5, 25);
		car.waypointContainer = lane.gameObject;
		car.waypoint = lane.GetChild(0);
	}

	// AI race along +z from the car's place (322, 1, 174): AI cars spawned on the grid to its right, finish 400 m on.
	static void Race() {
		float gy = 1 - Drop, x = 328, z0 = 174;
		B.Ground(x, gy, 450, 120, 800);
		RaceCommon();
		Transform road = B.Go("Road").transform;
		for (float z = z0 - 24; z <= z0 + 500; z += 50) B.Go("Point" + z, road, x, gy, z);
		B.Go("RoadPositionSystem").Add<Area730.PositionSystem.RoadPositionSystem>().points = road.GetComponentsInChildren<Transform>()[1..];
		B.Box("FinishTrigger", null, new Vector3(x, gy + 1.5f, z0 + 400), new Vector3(60, 3, 1), true).Add<Trigger>();

		Transform tpl = B.Go("Templates").transform;
		tpl.gameObject.SetActive(false);
		AICarsCollection col = B.Go("AICars").Add<AICarsCollection>();
		col.AvailableAICars = new GameObject[] { Cars.AICar("AIFast", tpl, 0, 0, 0, 22).gameObject, Cars.AICar("AISlow", tpl, 0, 0, 0, 18).gameObject };
		AICarsSetup setup = B.Go("AICarsSetup").Add<AICarsSetup>();
		setup.RaceType = "Race";
		setup.AICarLimit = 3;
		setup.InAvailableAICars = col;
		setup.WayPoints = road.gameObject;
		setup.FirstWaypoint = road.GetChild(1).gameObject;
		Transform grid = B.Go("Grid").transform;
		setup.StartPositions = new Transform[] { B.Go("Start1", grid, x - 2, gy, z0 + 4).transform, B.Go("Start2", grid, x + 2, gy, z0 - 4).transform, B.Go("Start3", grid, x - 2, gy, z0 - 12).transform };
	}
}
