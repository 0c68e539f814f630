// The PrepCar scene: game modes and tracks, engine swap, tuning upgrades, suspension, ad object.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static partial class Scenes {
	static void PrepCarScene() {
		// A ground 2000 square whose top is at 0.
		B.Ground(0, 0, 0, 2000, 2000);
		GameObject cam = B.Go("Main Camera", null, -5, 2, 5);
		cam.tag = "MainCamera";
		cam.Add<Camera>();
		UnityAdsShow ads = B.Go("AdsShow").Add<UnityAdsShow>();
		// The ads helper lives on the same object as the ads component.
		ads.Helper = ads.Add<UnityAdsHelper>();

		PrepCar pc = B.Go("PrepCar").Add<PrepCar>();
		pc.MyCubeMap = new Cubemap();
		// Each engine family gets a running clip and an idle clip, named after it.
		pc.I4Sound = B.Clip("I4"); pc.I4Idle = B.Clip("I4Idle");
		pc.I6Sound = B.Clip("I6"); pc.I6Idle = B.Clip("I6Idle");
		pc.V6Sound = B.Clip("V6"); pc.V6Idle = B.Clip("V6Idle");
		pc.V8Sound = B.Clip("V8"); pc.V8Idle = B.Clip("V8Idle");
		pc.V10Sound = B.Clip("V10"); pc.V10Idle = B.Clip("V10Idle");
		pc.V12Sound = B.Clip("V12"); pc.V12Idle = B.Clip("V12Idle");
		pc.RotarySound = B.Clip("Rotary"); pc.RotaryIdle = B.Clip("RotaryIdle");
		pc.BlowerSound = B.Clip("Blower"); pc.TurboSound = B.Clip("Turbo");
		pc.BOVSound1 = B.Clip("BOV1"); pc.BOVSound2 = B.Clip("BOV2"); pc.BOVSound3 = B.Clip("BOV3");
		pc.EngineTuningParts = Tuning();

		Transform c = B.Canvas("Canvas").transform;
		// The same HeaderBar, with its coin and notes texts, as in the garage.
		Header(c);
		pc.CarPower = B.Txt(c, "CarPower");
		// The loading image starts hidden.
		pc.LoadingButton = B.Img(c, "Loading", false);
		B.Btn(c, "Back", "Back", pc.PrevScene);
		B.Btn(c, "Screenshot", "Photo", pc.TakeScreenshotNow);

		Transform m = B.Ui("MainMenu", c).transform;
		pc.MainMenu = m.gameObject;
		B.Btn(m, "Drift", "Drift", pc.ShowGameModeDrift);
		B.Btn(m, "Burnout", "Burnout", pc.ShowGameModeBurnout);
		B.Btn(m, "Highway", "Highway", pc.ShowGameModeHighwayRun);
		B.Btn(m, "Race", "Race", pc.ShowGameModeRace);
		B.Btn(m, "Drag", "Drag", pc.ShowGameModeDrag);
		B.Btn(m, "Tuning", "Tuning", pc.ShowTuningMenu);
		Transform em = B.Ui("EngineMenu", c).transform;
		B.Btn(em, "Engine", "Engine", pc.ShowEngineMenu);
		B.Btn(em, "Suspension", "Suspension", pc.ShowSuspensionMenu);

		// Scene names and start actions pair by index, so StartDrift3 runs for Drift3.
		pc.GameModeDrift = Mode(c, pc, "GameModeDrift", "Drift1 Drift2 Drift3 Drift4 Drift5 Drift6 Drift7 Drift8",
			pc.StartDrift1, pc.StartDrift2, pc.StartDrift3, pc.StartDrift4, pc.StartDrift5, pc.StartDrift6, pc.StartDrift7, pc.StartDrift8);
		pc.GameModeBurnout = Mode(c, pc, "GameModeBurnout", "Burnout1 Burnout2", pc.StartBurnout1, pc.StartBurnout2);
		pc.GameModeHighwayRun = Mode(c, pc, "GameModeHighwayRun", "HighwayBattle1 HighwayBattle2", pc.StartHighwayRun, pc.StartHighwayRun2);
		pc.GameModeRace = Mode(c, pc, "GameModeRace", "Race1", pc.StartRace1);
		pc.GameModeDrag = Mode(c, pc, "GameModeDrag", "Drag1", pc.StartDrag1);

		// Engine swap: each button fits an engine and reopens the menu, which shows the new figures.
		Transform eng = B.Ui("EnginesPanel", c).transform;
		pc.EngineMenu = eng.gameObject;
		// Each button runs two listeners in order, SelectEngine with its own name e1 and then
		// ShowEngineMenu.
		foreach (string e in "I416 I420 I630 I640 V635 V638 V850 V857 V1080 V1277 Rot3".Split(' ')) {
			string e1 = e;
			B.Btn(eng, e, e, () => pc.SelectEngine(e1), pc.ShowEngineMenu);
		}
		B.Btn(eng, "Back", "Back", pc.HideMenus);

		Transform sus = B.Ui("SuspensionPanel", c).transform;
		pc.SuspensionMenu = sus.gameObject;
		B.Sld(sus, "FrontSuspension", 0.05f, 0.4f, 0.2f, pc.FrontSuspensionSet);
		B.Sld(sus, "RearSuspension", 0.05f, 0.4f, 0.2f, pc.RearSuspensionSet);
		B.Btn(sus, "Back", "Back", pc.HideMenus);

		// Tuning: category buttons, then the upgrade panel for the chosen category.
		Transform mods = B.Ui("EngineModsPanel", c).transform;
		pc.TuningMenu = mods.gameObject;
		pc.TuneType1Normal = B.Btn(mods, "Exhaust", "Exhaust", () => pc.OpenTuneWindow("Exhaust"));
		pc.TuneType2Normal = B.Btn(mods, "Turbo", "Turbo", () => pc.OpenTuneWindow("Turbo"));
		pc.TuneType3Normal = B.Btn(mods, "Supercharger", "Supercharger", () => pc.OpenTuneWindow("Supercharger"));
		pc.TuneType1Rotor = B.Btn(mods, "ExhaustRotor", "Exhaust", () => pc.OpenTuneWindow("Exhaust"));
		// Of the rotor buttons, only the exhaust one starts hidden.
		pc.TuneType1Rotor.gameObject.SetActive(false);
		pc.TuneType2Rotor = B.Btn(mods, "TurboRotor", "Turbo", () => pc.OpenTuneWindow("Turbo"));
		pc.TuneType3Rotor = B.Btn(mods, "SuperchargerRotor", "Supercharger", () => pc.OpenTuneWindow("Supercharger"));
		// Transmission and Intake have a single button each.
		B.Btn(mods, "Transmission", "Transmission", () => pc.OpenTuneWindow("Transmission"));
		B.Btn(mods, "Intake", "Intake", () => pc.OpenTuneWindow("Intake"));
		B.Btn(mods, "Back", "Back", pc.HideMenus);
		Transform up = B.Ui("Upgrades", mods).transform;
		pc.TuningUpgradesMenu = up.gameObject;
		// The header bar inside Upgrades holds the UpgradePlaceHolder text.
		B.Txt(B.Ui("UpgradesHeaderBar", up).transform, "UpgradePlaceHolder");
		// Upgrade and Downgrade get "" text, so each has a Text child.
		B.Btn(up, "Upgrade", "", pc.PurchaseUpgrade);
		B.Btn(up, "Downgrade", "", pc.PurchaseDowngrade);
		B.Btn(up, "Close", "Close", pc.ShowTuningMenu);
		// Five stage images, Stage1 to Stage5, one per stage that Tuning() builds.
		for (int i = 1; i <= 5; i++) B.Img(up, "Stage" + i);
		pc.ButtonBov1 = B.Btn(up, "Bov1", "BOV 1", () => pc.SetBOVType("Bov1"));
		pc.ButtonBov2 = B.Btn(up, "Bov2", "BOV 2", () => pc.SetBOVType("Bov2"));
		pc.ButtonBov3 = B.Btn(up, "Bov3", "BOV 3", () => pc.SetBOVType("Bov3"));
		pc.EngineTuningCategoryDescription = B.Txt(up, "CategoryDescription");
		pc.EngineTuningPartDescription = B.Txt(up, "PartDescription");
		pc.EngineTuningPartImage = B.Img(up, "PartImage");
	}

	// A game-mode panel: "<Scene>Button" starts a track, "<Scene>Unlock" buys it, Back closes.
	static GameObject Mode(Transform c, PrepCar pc, string name, string scenes, params UnityAction[] starts) {
		Transform p = B.Ui(name, c).transform;
		string[] s = scenes.Split(' ');
		// starts needs an action for each name, or starts[i] throws. "Burnout1 Burnout2" gives
		// Burnout1Button running StartBurnout1 and Burnout1Unlock calling UnlockTrack("Burnout1").
		for (int i = 0; i < s.Length; i++) {
			// track is copied per iteration so each unlock closure keeps its own scene.
			string track = s[i];
			B.Btn(p, track + "Button", track, starts[i]);
			B.Btn(p, track + "Unlock", "", () => pc.UnlockTrack(track));
		}
		B.Btn(p, "Back", "Back", pc.HideMenus);
		return p.gameObject;
	}

	// Five stages per category; IncreasePercent is the stage's total gain (for Transmission, shift time).
	static AvailableTuning[] Tuning() {
		List<AvailableTuning> l = new List<AvailableTuning>();
		// Each entry is "Category:step", where step is the percent added by each stage.
		foreach (string s in "Turbo:6 Supercharger:5 Transmission:2 Exhaust:2 Intake:2".Split(' ')) {
			string cat = s.Split(':')[0];
			int step = int.Parse(s.Split(':')[1]);
			// UpgradeStage runs from 1 to 5 and is stored at index 0 to 4.
			TuningPartsDetails[] parts = new TuningPartsDetails[5];
			for (int i = 1; i <= 5; i++)
				parts[i - 1] = new TuningPartsDetails { UpgradeStage = i, Price = 1000 * i, IncreasePercent = step * i,
					Description = cat + " stage " + i + "\\n+" + step * i + "%", ButtonImage = B.Spr(cat + i) };
			// The category is stored with a prefix, such as "PerformanceUpgradeTurbo".
			l.Add(new AvailableTuning { TuningCategory = "PerformanceUpgrade" + cat, TuningCategoryDescription = cat + " kit", Parts = parts });
		}
		return l.ToArray();
	}
}
