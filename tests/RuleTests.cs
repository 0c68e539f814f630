// The rules, branches and error paths that the garage and the races rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class RuleTests {
	[Fact]
	public void EveryPriceIsRefusedWhenCoinsAreShort() {
		Start(Player(500, "Car1"));
		Do("click Canvas/CarSelection/Next", "click Canvas/CarSelection/Purchase");
		Assert.True(Active("Canvas/CarSelection/Lock"));
		Do("click Canvas/CarSelection/Prev", "click Canvas/CarSelection/TuneCarButton",
			"click Canvas/TuneCar/Paint", "click Canvas/TuneCar/ColourPanel/Red/RedLocked",
			"click Canvas/TuneCar/Wheels", "click Canvas/TuneCar/WheelsPanel/Wheel2/Wheel2Locked",
			"click Canvas/TuneCar/Tyres", "click Canvas/TuneCar/TyresPanel/Tyre2/Tyre2Locked",
			"click Canvas/TuneCar/Suspension", "click Canvas/TuneCar/SuspensionPanel/PurchaseSuspension");
		Assert.True(Active("Canvas/TuneCar/SuspensionPanel/PurchaseSuspension"));
		Assert.False(Get<Slider>("Canvas/TuneCar/SuspensionPanel/FrontCamber").interactable);
		Do("click Canvas/TuneCar/Body", "click Canvas/TuneCar/BodyPanel/Spoilers", "click Canvas/TuneCar/BodySpoilerPanel/Spoiler2");
		Assert.Equal("$1000", Text("Canvas/TuneCar/BodySpoilerPanel/Spoiler2/Text"));
		Do("click Canvas/TuneCar/Paint");
		// Reopening Paint must still show the red swatch as locked, so the refused click left no
		// trace in the panel.
		Assert.True(Active("Canvas/TuneCar/ColourPanel/Red/RedLocked"));
		Do("click Canvas/TuneCar/Back", "click Canvas/CarSelection/Select", "wait 0.5",
			"click Canvas/MainMenu/Drift", "click Canvas/GameModeDrift/Drift2Unlock");
		Assert.False(Get<Button>("Canvas/GameModeDrift/Drift2Button").interactable);
		Do("click Canvas/GameModeDrift/Back", "click Canvas/MainMenu/Tuning", "click Canvas/EngineModsPanel/Exhaust",
			"click Canvas/EngineModsPanel/Upgrades/Upgrade");
		Assert.Equal("$1000", Text("Canvas/EngineModsPanel/Upgrades/Upgrade/Text"));
		Assert.Equal("500", Text("Canvas/HeaderBar/CoinText"));
		PlayerData saved = Saved();
		Assert.Equal(500, saved.coins);
		Assert.All(saved.Options, o => Assert.Equal("CarColour", o.Category));
		Assert.Equal("Car1", saved.ListOfCars.Single().GameObjectName);
		Assert.Empty(saved.ListOfCars[0].Parts);
		NoErrors();
	}

	[Fact]
	public void UpgradesStopAtStageFiveAndCanStillBeDowngraded() {
		Start(Player(15000, "Car1"));
		string up = "Canvas/EngineModsPanel/Upgrades/";
		Do("click Canvas/CarSelection/Select", "wait 0.5", "click Canvas/MainMenu/Tuning", "click Canvas/EngineModsPanel/Intake");
		for (int i = 0; i < 5; i++) Do("click " + up + "Upgrade");
		Assert.Equal("0", Text("Canvas/HeaderBar/CoinText"));
		Assert.False(Get<Button>(up + "Upgrade").interactable);
		Assert.Equal("+", Text(up + "Upgrade/Text"));
		Assert.Equal(Color.white, Get<Image>(up + "Stage5").color);
		// A click on a non-interactable button is answered with this message instead of being
		// carried out, which is how the test tells that the click was refused.
		Assert.Equal(up + "Upgrade: not interactable", Commands.Execute("click " + up + "Upgrade"));
		Do("click " + up + "Downgrade");
		Assert.True(Get<Button>(up + "Upgrade").interactable);
		Assert.NotEqual(Color.white, Get<Image>(up + "Stage5").color);
		// Apart from the car colour, the save then holds a single option for the intake. After the
		// downgrade from stage five it records 4 and 5 as its two option values.
		OptionList o = Saved().Options.Single(x => x.Category != "CarColour");
		Assert.Equal("PerformanceUpgradeIntake Car1 4 5", o.Category + " " + o.GameObjectName + " " + o.Option1 + " " + o.Option2);
		NoErrors();
	}

	[Theory]
	[InlineData("Turbo", 0)]
	[InlineData("Turbo", 1)]
	[InlineData("Supercharger", 0)]
	[InlineData("Supercharger", 1)]
	public void TurboAndSuperchargerAreRefusedUntilAPurchaseAndThenShowTheirEngineModel(string kind, int pmade) {
		PlayerData p = Player(1000, "Car1", "Car2");
		p.pmade = pmade;
		Start(p);
		Do("click Canvas/CarSelection/Select", "wait 0.5", "click Canvas/MainMenu/Tuning", "click Canvas/EngineModsPanel/" + kind,
			"click Canvas/EngineModsPanel/Upgrades/Upgrade", "click Canvas/EngineModsPanel/Back");
		bool bought = pmade == 1;
		Assert.Equal(!bought, Log.ToString().Contains("[Dialog] Purchase Required"));
		Assert.Equal(bought ? "0" : "1000", Text("Canvas/HeaderBar/CoinText"));
		Assert.Equal(bought, Active("SelectedCar/Engine/Stage1" + kind + "/default"));
		Assert.Equal(!bought, Active("SelectedCar/Engine/StandardEngine/default"));
		Restart();
		Do("click Canvas/CarSelection/Next", "click Canvas/CarSelection/Prev");
		Assert.Equal(bought, Active("SelectedCar/Engine/Stage1" + kind));
		Assert.Equal(!bought, Active("SelectedCar/Engine/StandardEngine"));
		NoErrors();
	}

	[Fact]
	public void BrowsingCarsWrapsBothWays() {
		Start(Player(0, "Car1", "Car2"));
		Assert.Equal("Car1", Car.GetComponent<CarDetails>().GameObjectName);
		Do("click Canvas/CarSelection/Prev");
		Assert.Equal("Car2", Car.GetComponent<CarDetails>().GameObjectName);
		Do("click Canvas/CarSelection/Next");
		Assert.Equal("Car1", Car.GetComponent<CarDetails>().GameObjectName);
		Assert.Equal(0, PlayerPrefs.GetInt("CarIndex"));
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"), g => g.activeInHierarchy);
		NoErrors();
	}

	[Fact]
	public void SelectingACarPastTheTriangleCapMergesEveryMeshOnceAndKeepsOneWithoutARenderer() {
		Start(Player(0, "Car1"));
		// Two meshes of 40000 triangles: the second crosses the cap of 65000 and waits for a second pass.
		foreach (string part in new[] { "MainBody/default", "Parts/FrontBar1" })
			Get<MeshFilter>("SelectedCar/Chassis/" + part).sharedMesh = new Mesh { vertices = new Vector3[3], triangles = new int[120000] };
		GameObject bare = new GameObject("Bare");
		bare.transform.parent = Find("SelectedCar/Chassis/MainBody").transform;
		bare.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		int triangles = Get<Transform>("SelectedCar/Chassis").GetComponentsInChildren<MeshFilter>().Sum(f => f.sharedMesh.triangles.Length);
		Do("click Canvas/CarSelection/Select");
		MeshFilter[] filters = Get<Transform>("SelectedCar/Chassis").GetComponentsInChildren<MeshFilter>();
		Assert.Equal(2, filters.Count(f => f.name == "ProcessedCarMesh"));
		Assert.Equal(triangles, filters.Sum(f => f.sharedMesh.triangles.Length));
		Assert.True(Find("SelectedCar/Chassis/MainBody/Bare").GetComponent<MeshFilter>());
		Assert.Contains("MeshFilter does not have a coresponding MeshRenderer.", Log.ToString());
	}

	[Fact]
	public void AJumpStartGivesTheRedLightAndEndsTheRun() {
		Start(Player(0, "Car1"));
		Race("Drag", "Drag1", 2.2f);
		Do("key UpArrow down", "wait 1", "key UpArrow up");
		Assert.Equal(8f, Light("Tree/LightRed"));
		Assert.Equal(0f, Light("Tree/LightGo"));
		Assert.Equal("Time: 99.00", Text("Canvas/LevelText"));
		Assert.False(Car.GetComponent<RCCCarControllerV2>().canControl);
		Do("wait 3.5");
		Assert.Equal("PrepCar", Application.loadedLevelName);
		NoErrors();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AutomaticGearboxShiftsUpByItselfAndManualOnlyByTheShiftButton(bool automatic) {
		Start(Player(0, "Car1", "Car2"));
		Do("click Canvas/CarSelection/Next", "click Canvas/HeaderBar/SettingsButton",
			"toggle Canvas/Settings/Normal/AutomaticGears " + (automatic ? "on" : "off"), "click Canvas/Settings/Close");
		Race("Race", "Race1");
		Drivetrain dt = Car.GetComponent<Drivetrain>();
		Assert.Equal(!automatic, Active("RCCCanvas/ShiftUp"));
		Do("press RCCCanvas/GasPedal", "wait 5");
		Assert.Equal(automatic, dt.gear > 2);
		if (!automatic) {
			Do("press RCCCanvas/ShiftUp", "wait 0.1", "release RCCCanvas/ShiftUp", "wait 0.5");
			Assert.Equal(3, dt.gear);
		}
		NoErrors();
	}

	[Fact]
	public void AHardTiltSteersNoMoreThanFullLock() {
		Start(Player(0, "Car1", "Car2"));
		Do("click Canvas/CarSelection/Next", "click Canvas/HeaderBar/SettingsButton", "click Canvas/Settings/Normal/SteeringMotion",
			"click Canvas/Settings/Close");
		Race("Drift", "Drift1");
		// A tilt of 0.9 must hold the steering at 1, the same value as full lock, and go no
		// further.
		Do("tilt 0.9", "wait 0.5");
		Assert.Equal(1f, Car.GetComponent<RCCCarControllerV2>().SteeringOutput);
		NoErrors();
	}

	[Fact]
	public void TheSaveSurvivesARestart() {
		Start(Player(30000, "Car1"));
		Do("click Canvas/CarSelection/Next", "click Canvas/CarSelection/Purchase", "click Canvas/CarSelection/TuneCarButton",
			"click Canvas/TuneCar/Paint", "click Canvas/TuneCar/ColourPanel/Blue/BlueLocked", "click Canvas/TuneCar/Back");
		Restart();
		Assert.Equal(4000, MyGameData.control.coins);
		Assert.Equal("4000", Text("Canvas/HeaderBar/CoinText"));
		Assert.Equal("Car2", Car.GetComponent<CarDetails>().GameObjectName);
		Assert.False(Active("Canvas/CarSelection/Lock"));
		Assert.Contains(MyGameData.control.Options, o => o.Category == "ColorSwatch" && o.GameObjectName == "Car2" && o.Option1 == "Blue");
		NoErrors();
	}

	[Fact]
	public void CloudLoadWithoutASnapshotLeavesTheSaveUntouched() {
		Start(Player(777, "Car1"));
		// The save file is compared byte for byte, so the failed cloud load must not even rewrite
		// it with the same data.
		byte[] before = File.ReadAllBytes(SavePath);
		Do("click Canvas/HeaderBar/SettingsButton", "click Canvas/Settings/Normal/LoadFromCloud");
		Assert.Contains("no snapshot", Log.ToString());
		Assert.Equal("777", Text("Canvas/HeaderBar/CoinText"));
		Assert.Equal(before, File.ReadAllBytes(SavePath));
		NoErrors();
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void EveryFifthCountedRaceShowsAnAdOnlyWhileNoPurchaseWasMade(int pmade) {
		PlayerData p = Player(0, "Car1");
		p.pmade = pmade;
		Start(p);
		Assert.Equal(pmade != 1, Log.ToString().Contains("Banner ad loaded"));
		Do("click Canvas/CarSelection/Select", "wait 0.5");
		for (int race = 1; race <= 5; race++) {
			Assert.DoesNotContain("Unity Ads: ad shown", Log.ToString());
			Do("click Canvas/MainMenu/Burnout", "click Canvas/GameModeBurnout/Burnout1Button", "wait 0.1", "click Canvas/EndRace", "wait 3.2");
			Assert.Equal("PrepCar", Application.loadedLevelName);
		}
		Assert.Equal(pmade != 1, Log.ToString().Contains("Unity Ads: ad shown"));
		Assert.Equal(pmade != 1 ? 0 : 5, PlayerPrefs.GetInt("acount"));
		if (pmade != 1) Assert.Equal(5, MyGameData.control.adtype);
		NoErrors();
	}

	[Fact]
	public void AnAICarReachingTheFinishFirstLeavesTheRaceOnAndThePlayerLast() {
		Start(Player(0, "Car1"));
		Race("Race", "Race1", 23);
		Assert.True(Car.GetComponent<RCCCarControllerV2>().canControl);
		Assert.DoesNotContain("Position", Text("Canvas/LevelText"));
		Do("key UpArrow down", "wait 17", "key UpArrow up");
		Assert.Equal("Position: 4", Text("Canvas/LevelText"));
		NoErrors();
	}

	[Fact]
	public void AnUnpaidPurchaseIsRefusedAndChangesNothing() {
		Start(Player(100, "Car1"));
		Do("click Canvas/HeaderBar/GetCoins", "click Canvas/GetCoins/Shop", "wait 0.1", "click Canvas/GetCoins/Billing/Packs/Coins1");
		Assert.Contains("[Dialog] Product Purchase Failed: 6", Log.ToString());
		Assert.Equal("100", Text("Canvas/HeaderBar/CoinText"));
		PlayerData saved = Saved();
		Assert.Equal(new[] { 100, 0, 0 }, new[] { saved.coins, saved.notes, saved.pmade });
		NoErrors();
	}
}
