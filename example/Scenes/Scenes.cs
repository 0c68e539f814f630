// Registers every scene the game loads, in build order: the garage first.
using UnityEngine;

public static partial class Scenes {
	public static void RegisterAll() {
		EngineHost.RegisterScene("Car_Selection_Inbuilt", Garage);
		EngineHost.RegisterScene("PrepCar", PrepCarScene);
		EngineHost.RegisterScene("Drag1", Drag);
		EngineHost.RegisterScene("Race1", Race);
		// Free drive: where PrepCar puts the car for each scene (x, y, z; Burnout1 and HighwayBattle1 keep z).
		foreach (string s in ("Drift1:-10,0.35,-44 Drift2:-18.3,2.2,-46 Drift3:137,2,32 Drift4:126,10,32 Drift5:-18.3,1.2,-46 " +
			"Drift6:186.3,1.5,110 Drift7:-38,1,-41 Drift8:-8,1,-41 Burnout1:0,2,0 Burnout2:17.7,1.4,10.7 HighwayBattle1:-25,7.5,0 HighwayBattle2:-38,14.5,-46").Split(' ')) {
			string[] p = s.Split(':', ',');
			float x = B.F(p[1]), y = B.F(p[2]), z = B.F(p[3]);
			EngineHost.RegisterScene(p[0], () => FreeDrive(x, y, z));
		}
		EngineHost.RegisterScene("Car_Selection_Import", () => { });
	}
}
