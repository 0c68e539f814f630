// The garage scene, Car_Selection_Inbuilt: save and track data, the shown car and its choices, the menus.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>
	/// Each entry is "Category:NamePrefix". Content and the body panel use the category, and the
	/// prefix plus 1 or 2 names the part objects that Cars.Car builds: "Spoilers:Spoiler" gives
	/// Spoiler1 and Spoiler2.
	/// </summary>
	static readonly string[] PartKinds = { "FrontBars:FrontBar", "RearBars:RearBar", "Sideskirts:Sideskirt", "Bonnets:Bonnet", "Spoilers:Spoiler", "Guards:Guard" };

	static void Garage() {
		// A new player starts with the free first car.
		MyGameData gd = B.Go("GameData").Add<MyGameData>();
		// An empty array, not null, for the options.
		gd.Options = new OptionList[0];
		gd.ListOfCars = new MyCarInfo[] { new MyCarInfo { GameObjectName = "Car1" } };
		// Tracks() supplies fourteen tracks, parsed below.
		B.Go("TrackDetails").Add<TrackDetails>().Tracks = Tracks();
		B.Ground(0, 0, 0, 60, 60);
		// The controls canvas must exist before the cars, because Cars.Car wires every pedal from
		// it; both cars share this one canvas.
		Transform rcc = Cars.Controls();

		// Templates and prefabs sit under an inactive root, like assets: their copies start active.
		Transform tpl = B.Go("Templates").transform;
		tpl.gameObject.SetActive(false);
		// Car1 costs 0 and uses keyboard input; Car2 costs 25000, uses on-screen controls and gets
		// the EnginePlaceHolder holder.
		GameObject car1 = Cars.Car("Car1", tpl, rcc, 0, false, false, "I4", 150000, 310, 1200);
		GameObject car2 = Cars.Car("Car2", tpl, rcc, 25000, true, true, "V8", 250000, 460, 1400);
		// Given "" rather than null text, so the prefab button has a Text child.
		GameObject partButton = B.Btn(tpl, "PartButton", "").gameObject;
		// The bar template gets a Fill image and a Label text; the chart below takes it as
		// barprefab.
		Bar bar = B.Ui("Bar", tpl).Add<Bar>();
		bar.bar = B.Img(bar.transform, "Fill");
		bar.barText = B.Txt(bar.transform, "Label");

		// Wheel and tyre choices: a mesh or a material each, out of sight.
		Transform choices = B.Go("Choices", null, 0, -50, 0).transform;
		List<GameObject> wheels = new List<GameObject>(), tyres = new List<GameObject>();
		for (int i = 1; i <= 3; i++) {
			GameObject w = B.Model("Wheel" + i, choices, B.Mat("Rim" + i));
			// Wheel1 keeps the shared cube. Wheel2 and Wheel3 each get their own Mesh copy, named
			// Rim2 and Rim3, so each choice has a mesh of its own with the same shape.
			w.GetComponent<MeshFilter>().sharedMesh = i == 1 ? B.Cube() : new Mesh { name = "Rim" + i, vertices = B.Cube().vertices, triangles = B.Cube().triangles };
			wheels.Add(w);
			// Tyre choices differ only in material.
			tyres.Add(B.Model("Tyre" + i, choices, B.Mat("Tyre" + i)));
		}

		// The camera object also carries the orbit control and the Car_Selection_Inbuilt component
		// that the menu buttons below call.
		GameObject camGo = B.Go("Main Camera", null, -4, 1.5f, 5);
		camGo.tag = "MainCamera";
		camGo.Add<Camera>();
		OrbitCamera orbit = camGo.Add<OrbitCamera>();
		Car_Selection_Inbuilt cs = camGo.Add<Car_Selection_Inbuilt>();
		cs.CarList = new GameObject[] { car1, car2 };
		// The shown car starts as car1, the first entry of CarList.
		cs.CarObject = car1;
		cs.WheelList = wheels.ToArray();
		cs.TyreList = tyres.ToArray();
		// One content entry per car, with the same names as the car templates.
		cs.AvailableContent = new AvailableCars[] { Content("Car1"), Content("Car2") };
		cs.ButtonPrefab = partButton;
		cs.MyCubeMap = new Cubemap();
		cs.MenuMusic = B.Go("MenuMusic").Add<AudioSource>();
		cs.MenuMusic.clip = B.Clip("MenuMusic");

		Canvas canvas = B.Canvas("Canvas");
		Transform c = canvas.transform;
		MainMenuHandler mm = B.Go("MenuHandler").Add<MainMenuHandler>();
		// Header must run first, because the next two lines find HeaderBar under the canvas.
		Header(c);
		B.Btn(c.Find("HeaderBar"), "GetCoins", "+", mm.ShowGetCoins);
		B.Btn(c.Find("HeaderBar"), "SettingsButton", "Settings", mm.ShowSettingsPanel);

		Transform sel = B.Ui("CarSelection", c).transform;
		mm.CarSelection = sel.gameObject;
		B.Btn(sel, "Next", ">", cs.NextCar);
		B.Btn(sel, "Prev", "<", cs.PrevCar);
		cs.TuneCar = B.Btn(sel, "TuneCarButton", "Tune", mm.ShowTuneCar);
		cs.Purchase = B.Btn(sel, "Purchase", "Buy", cs.PurchaseCar);
		cs.Price = B.Txt(sel, "Price");
		cs.Lock = B.Img(sel, "Lock");
		cs.NextButton = B.Btn(sel, "Select", "Race", cs.SelectCar);
		// MyGameData.control is read when the button is clicked, not when it is built.
		cs.SaveButton = B.Btn(sel, "Save", "Save", () => MyGameData.control.Save());
		B.Btn(sel, "Facebook", "f", cs.Facebook);
		B.Btn(sel, "ImportedCars", "Imported", cs.ImportedCars);
		B.Btn(sel, "Leaderboards", "Top", cs.Leaderboards);
		LeaderboardButton lb = B.Go("LeaderboardButton").Add<LeaderboardButton>();
		B.Btn(sel, "LeaderboardButton", "Top", lb.Leaderboards);
		FBConnect fb = B.Go("FBConnect").Add<FBConnect>();
		B.Btn(sel, "Like", "Like", fb.DoLike);
		B.Btn(sel, "CheckLike", "Liked?", fb.CheckLike);
		cs.PerformanceChart = B.Ui("Chart", sel).Add<BarChart>();
		cs.PerformanceChart.barprefab = bar;

		// These panels wire buttons to mm and cs, so they are built after both exist.
		TuneMenus(c, mm, cs);
		GetCoins(c, mm);
		mm.SettingsPanel = Settings(c).gameObject;

		// The loading image starts inactive, while the splash screen and exit dialog start active.
		cs.LoadingButton = B.Img(c, "Loading", false);
		cs.SplashScreen = B.Img(c, "SplashScreen").gameObject;
		Transform exit = B.Ui("ExitDialog", c).transform;
		cs.ExitDialog = exit.gameObject;
		B.Btn(exit, "Yes", "Quit", cs.QuitGame);
		B.Btn(exit, "No", "Stay", cs.DontQuitGame);
	}

	static void Header(Transform c) {
		Transform h = B.Ui("HeaderBar", c).transform;
		B.Txt(h, "CoinText"); B.Txt(h, "NotesText");
	}

	static AvailableTracks[] Tracks() {
		List<AvailableTracks> l = new List<AvailableTracks>();
		// Each entry is "Scene:cost", and a cost of 0 means unlocked from the start: "Drift2:2000"
		// gives AvailableDefault 0 and UnlockCost 2000, and "Drift1:0" gives 1 and 0. The names
		// match the scene names in the PrepCar mode panels.
		foreach (string s in "Drift1:0 Drift2:2000 Drift3:3000 Drift4:4000 Drift5:5000 Drift6:6000 Drift7:7000 Drift8:8000 Burnout1:0 Burnout2:3000 HighwayBattle1:0 HighwayBattle2:4000 Race1:0 Drag1:0".Split(' ')) {
			string[] p = s.Split(':');
			int cost = int.Parse(p[1]);
			l.Add(new AvailableTracks { SceneName = p[0], AvailableDefault = cost == 0 ? 1 : 0, UnlockCost = cost });
		}
		return l.ToArray();
	}

	static AvailableCars Content(string car) {
		List<AvailableParts> l = new List<AvailableParts>();
		foreach (string k in PartKinds)
			for (int i = 1; i <= 2; i++)
				l.Add(new AvailableParts { Category = k.Split(':')[0], GameObjectName = k.Split(':')[1] + i, ButtonImage = B.Spr(k + i) });
		return new AvailableCars { GameObjectName = car, Parts = l.ToArray() };
	}

	// Tune panel: paint, wheels, tyres, suspension and body kit, as MainMenuHandler and the garage find them.
	static void TuneMenus(Transform c, MainMenuHandler mm, Car_Selection_Inbuilt cs) {
		Transform t = B.Ui("TuneCar", c).transform;
		mm.TuneCar = t.gameObject;
		B.Btn(t, "Paint", "Paint", mm.ShowPaintPanel);
		B.Btn(t, "Wheels", "Wheels", mm.ShowWheelsPanel);
		B.Btn(t, "Tyres", "Tyres", mm.ShowTyresPanel);
		B.Btn(t, "Suspension", "Suspension", mm.ShowSuspensionPanel);
		B.Btn(t, "Body", "Body", mm.ShowBodyPanel);
		B.Btn(t, "Back", "Back", mm.HideTuneCar);

		Transform paint = B.Ui("ColourPanel", t).transform;
		mm.PaintPanel = paint.gameObject;
		// The code after the colon goes to SetColor and the name to UnlockColour. p is a new array
		// on each pass, so each closure keeps its own pair, and only Black is unlocked.
		foreach (string s in "Black:050505 Red:090101 Blue:010209 Yellow:090900 White:101010".Split(' ')) {
			string[] p = s.Split(':');
			Swatch(paint, p[0], () => cs.SetColor(p[1]), () => cs.UnlockColour(p[0]), p[0] != "Black");
		}
		mm.WheelsPanel = B.Ui("WheelsPanel", t);
		mm.TyresPanel = B.Ui("TyresPanel", t);
		for (int i = 1; i <= 3; i++) {
			// The names are copied inside the loop body so each closure keeps its own; i itself is
			// shared across iterations.
			string w = "Wheel" + i, ty = "Tyre" + i;
			// Only the first wheel and the first tyre start unlocked.
			Swatch(mm.WheelsPanel.transform, w, () => cs.ChangeWheels(w), () => cs.UnlockWheel(w), i > 1);
			Swatch(mm.TyresPanel.transform, ty, () => cs.ChangeTyres(ty), () => cs.UnlockTyre(ty), i > 1);
		}

		Transform sus = B.Ui("SuspensionPanel", t).transform;
		mm.SuspensionPanel = sus.gameObject;
		mm.SuspensionPurchaseButton = B.Btn(sus, "PurchaseSuspension", "$2000", cs.UnlockSuspension).gameObject;
		// The sliders start at their values before the listeners attach: suspension from 0.05 to
		// 0.4 starting at 0.2, offsets from -0.1 to 0.1 and camber from -10 to 10, both starting
		// at 0.
		B.Sld(sus, "FrontSuspension", 0.05f, 0.4f, 0.2f, cs.FrontSuspensionSet);
		B.Sld(sus, "RearSuspension", 0.05f, 0.4f, 0.2f, cs.RearSuspensionSet);
		B.Sld(sus, "FrontOffset", -0.1f, 0.1f, 0, cs.FrontOffsetSet);
		B.Sld(sus, "RearOffset", -0.1f, 0.1f, 0, cs.RearOffsetSet);
		B.Sld(sus, "FrontCamber", -10, 10, 0, cs.FrontCamberSet);
		B.Sld(sus, "RearCamber", -10, 10, 0, cs.RearCamberSet);

		Transform body = B.Ui("BodyPanel", t).transform;
		mm.BodyPanel = body.gameObject;
		foreach (string k in PartKinds) {
			string cat = k.Split(':')[0];
			// cat is per iteration, so the Spoilers button calls
			// ProcessBodyPartButtons("Spoilers").
			B.Btn(body, cat, cat, () => cs.ProcessBodyPartButtons(cat));
		}
		B.Btn(body, "Back", "Back", mm.HideBodyPanels);
		// Six empty body sub-panels, one per part kind.
		mm.BodyFrontPanel = B.Ui("BodyFrontPanel", t);
		mm.BodyRearPanel = B.Ui("BodyRearPanel", t);
		mm.BodySideskirtsPanel = B.Ui("BodySideskirtsPanel", t);
		mm.BodyBonnetPanel = B.Ui("BodyBonnetPanel", t);
		mm.BodySpoilerPanel = B.Ui("BodySpoilerPanel", t);
		mm.BodyGuardPanel = B.Ui("BodyGuardPanel", t);
	}

	// A choice button; a locked one carries a "<name>Locked" overlay button that buys it.
	static void Swatch(Transform p, string name, UnityEngine.Events.UnityAction use, UnityEngine.Events.UnityAction unlock, bool locked) {
		// null text leaves no Text child, so the only child button is the overlay, and Commands'
		// click reports "covered by <name>Locked" while the overlay is active.
		Button b = B.Btn(p, name, null, use);
		if (locked) B.Btn(b.transform, name + "Locked", "", unlock);
	}

	// Coin shop and rewarded ads.
	static void GetCoins(Transform c, MainMenuHandler mm) {
		Transform g = B.Ui("GetCoins", c).transform;
		mm.GetCoins = g.gameObject;
		B.Btn(g, "Close", "Close", mm.HideGetCoins);
		UnityAdsShow ads = B.Go("AdsShow").Add<UnityAdsShow>();
		// The ads helper lives on the same object as the ads component.
		ads.Helper = ads.Add<UnityAdsHelper>();
		B.Btn(g, "Ad1", "Watch", ads.ShowAds);
		B.Btn(g, "Ad2", "Watch", ads.ShowAds2);
		B.Btn(g, "Ad3", "Watch", ads.ShowAds3);
		B.Btn(g, "Ad4", "Watch", ads.ShowAds4);
		GamePlay gp = B.Go("GamePlay").Add<GamePlay>();
		// The Billing panel sits inside GetCoins and is opened by the Shop button.
		Transform bill = B.Ui("Billing", g).transform;
		gp.BillingPanel = bill.gameObject;
		B.Btn(g, "Shop", "Shop", gp.ShowGetCoinsPanel);
		B.Btn(bill, "Close", "Close", gp.HideGetCoinsPanel);
		B.Btn(bill, "Retry", "Retry", gp.ManualInit);
		// The "Connecting..." text is listed to be disabled on init; Packs starts inactive and is
		// listed to be enabled on init.
		gp.objectToDisableOnInit = new GameObject[] { B.Txt(bill, "Connecting", "Connecting...").gameObject };
		Transform packs = B.Ui("Packs", bill, false).transform;
		gp.objectToEnbaleOnInit = new GameObject[] { packs.gameObject };
		gp.initBoundButtons = new DefaultPreviewButton[] {
			B.Btn(packs, "Coins1", "", gp.AddCoins).Add<DefaultPreviewButton>(),
			B.Btn(packs, "Coins2", "", gp.AddCoins2).Add<DefaultPreviewButton>(),
			B.Btn(packs, "Coins3", "", gp.AddCoins3).Add<DefaultPreviewButton>() };
		// These finds need the "Text" child that B.Btn made, because the pack buttons were given
		// "" rather than null.
		gp.Purchase1 = packs.Find("Coins1/Text").GetComponent<Text>();
		gp.Purchase2 = packs.Find("Coins2/Text").GetComponent<Text>();
		gp.Purchase3 = packs.Find("Coins3/Text").GetComponent<Text>();
	}

	// Settings panel (garage and race scenes) with its sub-panels and the button layout editor.
	static SettingsScript Settings(Transform c) {
		GameObject p = B.Ui("Settings", c);
		SettingsScript s = p.Add<SettingsScript>();
		s.SettingsPanel = p;
		Transform t = p.transform;
		// Volume runs from 0 to 1 starting at 0.5, and sensitivity from 0.2 to 2 starting at 1.
		B.Sld(t, "VolumeSlider", 0, 1, 0.5f, s.SetVolume);
		B.Sld(t, "SteeringSensitivitySlider", 0.2f, 2, 1, s.SetSteeringSensetivity);
		B.Btn(t, "Close", "Close", s.ClosePanel);
		B.Btn(t, "Options", "Options", s.ShowOptionsPanel);
		B.Btn(t, "Graphics", "Graphics", s.ShowGraphicsPanel);
		B.Btn(t, "Credits", "Credits", s.ShowCreditsPanel);
		Transform n = B.Ui("Normal", t).transform;
		s.NormalSettingsPanel = n.gameObject;
		// The three control modes pass "Button", "Wheel" and "Motion" to SetControls.
		s.btnSteeringButton = B.Btn(n, "SteeringButton", "Buttons", () => s.SetControls("Button"));
		s.btnSteeringWheel = B.Btn(n, "SteeringWheel", "Wheel", () => s.SetControls("Wheel"));
		s.btnSteeringMotion = B.Btn(n, "SteeringMotion", "Tilt", () => s.SetControls("Motion"));
		// Both toggles start on.
		s.AutomaticGears = B.Tgl(n, "AutomaticGears", true, s.ToggleAutomaticGears);
		s.UseGooglePlayServices = B.Tgl(n, "UseGooglePlayServices", true, s.TogglePlayServices);
		B.Btn(n, "LoadFromCloud", "Load game", s.ShowLoadFromCloudUI);
		B.Btn(n, "ConfigureButtons", "Layout", s.ShowButtonLayout);
		Transform g = B.Ui("GraphicsPanel", t).transform;
		s.GraphicsSettingsPanel = g.gameObject;
		// The six quality names are in dropdown index order, from 0 to 5.
		s.GraphicsQuality = B.Drop(g, "Quality", new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }, s.ChangeGraphicLevel);
		B.Tgl(g, "AntiAliasing", false, s.SetAntiAliasing);
		// Smoke runs from 0 to 10 and starts at 5.
		B.Sld(g, "SmokeSlider", 0, 10, 5, s.SetSmokeMultiplier);
		s.CreditsSettingsPanel = B.Txt(t, "CreditsPanel", "Credits").gameObject;

		// Layout editor: element names are the keys RCCCarControllerV2.LoadUIPositions reads.
		Transform cfg = B.Ui("ConfigureButtonsPanel", t).transform;
		s.ConfigureButtonsPanel = cfg.gameObject;
		B.Btn(cfg, "Back", "Back", s.HideButtonLayout);
		// Each items string is a list of "name x y" triples.
		s.ButtonButtonsLayout = Layout(cfg, s, "Buttons", "Handbrake 473 418 LeftArrow 105 84 RightArrow 319 84 GasPedal -121 140 BrakePedal -311 95 UpShift -490 229 DownShift -490 56");
		s.WheelButtonsLayout = Layout(cfg, s, "SteeringWheel", "Handbrake 473 418 GasPedal -121 140 BrakePedal -311 95 UpShift -488 229 DownShift -488 56");
		s.MotionButtonsLayout = Layout(cfg, s, "Motion", "Handbrake 473 418 GasPedal -121 140 BrakePedal -716 84 UpShift -230 159 DownShift -230 56");
		return s;
	}

	static GameObject Layout(Transform cfg, SettingsScript s, string kind, string items) {
		// "SteeringWheel" becomes "Wheel" for the layout object and the Apply and Default calls,
		// but element names keep the full kind: "WheelLayout" holds
		// "UIPositionSteeringWheelGasPedal".
		string type = kind == "SteeringWheel" ? "Wheel" : kind;
		Transform l = B.Ui(type + "Layout", cfg).transform;
		string[] p = items.Split(' ');
		// The loop steps by three, so the word count must be a multiple of three, or p[i + 2] runs
		// past the end and throws.
		for (int i = 0; i < p.Length; i += 3) {
			// The image comes from B.Ui, so the RectTransform cast below holds; "Handbrake 473
			// 418" puts UIPositionButtonsHandbrake at (473, 418).
			GameObject e = B.Img(l, "UIPosition" + kind + p[i]).gameObject;
			e.Add<RCCUIController>();
			e.Add<MoveUIObject>();
			((RectTransform)e.transform).anchoredPosition = new Vector2(B.F(p[i + 1]), B.F(p[i + 2]));
		}
		// type is captured, so Apply and Default act on this layout's kind.
		B.Btn(l, "Apply", "Apply", () => s.ApplyPedalPositions(type));
		B.Btn(l, "Default", "Default", () => s.DefaultPedalPositions(type));
		return l.gameObject;
	}
}
