// What the player does in the garage, one test each, played through the example's scenes.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>
/// Every test begins with Start, which makes a fresh save folder, so no test sees another's save.
/// Restart runs the game again on the same folder, so a check after it shows what was kept. Log
/// holds only the current run's lines, because Restart replaces it.
/// </summary>
public class GarageTests {
	[Fact]
	public void StartShowsSplashMusicCoinsCarBannerAndConnectsWithSavedVolumeAndQuality() {
		// Coins 1234 and notes 7 go into the save file before the first run, so the header texts
		// later prove they are read from it.
		PlayerData p = Player(1234, "Car1");
		p.notes = 7;
		Start(p);
		// No volume has been saved yet, so the first run uses the default.
		Assert.Equal(SettingsScript.DefaultVolumeLevel, AudioListener.volume);
		Do("click Canvas/HeaderBar/SettingsButton", "slide Canvas/Settings/VolumeSlider 0.3", "click Canvas/Settings/Graphics", "choose Canvas/Settings/GraphicsPanel/Quality 2");
		// Only 0.5 s runs here, so the splash screen is still up for the next assert, and the
		// volume and quality chosen in the first run must already be applied by then.
		Restart(0.5f);
		Assert.True(Active("SplashScreen"));
		Assert.Equal(0.3f, AudioListener.volume, 3);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		// Another 0.6 s makes 1.1 s in all, Start's default wait; by then the splash is gone and
		// menu music plays.
		Do("wait 0.6");
		Assert.False(Active("SplashScreen"));
		Assert.True(Get<AudioSource>("MenuMusic").isPlaying);
		Assert.Equal("1234", Text("Canvas/HeaderBar/CoinText"));
		Assert.Equal("7", Text("Canvas/HeaderBar/NotesText"));
		Assert.Equal("Car1", Car.GetComponent<CarDetails>().GameObjectName);
		Assert.Contains("Banner ad loaded", Log.ToString());
		Assert.Contains("Google Play: connect", Log.ToString());
		NoErrors();
	}

	[Fact]
	public void BrowsingShowsLockPriceAndChartAndTheChoiceIsRememberedBetweenRuns() {
		// With no save file the first run starts with Car1 owned and Car2 locked, as the asserts
		// below expect.
		Start();
		Assert.False(Active("Canvas/CarSelection/Lock"));
		Assert.True(Active("Canvas/CarSelection/TuneCarButton"));
		Assert.True(Active("Canvas/CarSelection/Select"));
		Do("click Canvas/CarSelection/Next");
		Assert.Equal("Car2", Car.GetComponent<CarDetails>().GameObjectName);
		Assert.True(Active("Canvas/CarSelection/Lock"));
		Assert.True(Active("Canvas/CarSelection/Purchase"));
		Assert.False(Active("Canvas/CarSelection/TuneCarButton"));
		Assert.False(Active("Canvas/CarSelection/Select"));
		Assert.Equal("25000", Text("Canvas/CarSelection/Price"));
		// The chart has exactly two labels, power then mass; the mass label is built from the
		// car's Rigidbody mass, so it follows that value rather than a fixed number.
		Text[] labels = Find("Canvas/CarSelection/Chart").GetComponentsInChildren<Text>();
		Assert.Equal(2, labels.Length);
		Assert.Equal("250KW", labels[0].text);
		Assert.Equal(Car.GetComponent<Rigidbody>().mass + "KG", labels[1].text);
		// Car2 is shown again after Restart although it is locked: the last car browsed is kept
		// across runs, not the last one owned.
		Restart();
		Assert.Equal("Car2", Car.GetComponent<CarDetails>().GameObjectName);
		Assert.True(Active("Canvas/CarSelection/Lock"));
		// Next from Car2 comes back to Car1, the owned car, whose Select button shows again.
		Do("click Canvas/CarSelection/Next");
		Assert.Equal("Car1", Car.GetComponent<CarDetails>().GameObjectName);
		Assert.True(Active("Canvas/CarSelection/Select"));
		NoErrors();
	}

	[Fact]
	public void BuyingACarTakesItsPriceAndUnlocksIt() {
		// 30000 coins less Car2's price of 25000 leaves 5000, checked on screen and in the file.
		Start(Player(30000, "Car1"));
		Do("click Canvas/CarSelection/Next", "click Canvas/CarSelection/Purchase");
		Assert.Equal("5000", Text("Canvas/HeaderBar/CoinText"));
		Assert.False(Active("Canvas/CarSelection/Lock"));
		Assert.False(Active("Canvas/CarSelection/Purchase"));
		Assert.True(Active("Canvas/CarSelection/TuneCarButton"));
		// Saved reads the save file, so this proves the purchase was written, with the new car
		// appended after Car1.
		Assert.Equal(5000, Saved().coins);
		Assert.Equal(new[] { "Car1", "Car2" }, Saved().ListOfCars.Select(c => c.GameObjectName));
		NoErrors();
	}

	[Fact]
	public void PaintingUnlocksASwatchAndTheColourIsSavedAndReapplied() {
		// Both cars are owned, so Next can switch to Car2 and show that paint is kept per car.
		Start(Player(5000, "Car1", "Car2"));
		// The click on RedLocked buys the red swatch (5000 less 1000 gives 4000); painting needs
		// the separate click on Red below.
		Do("click Canvas/CarSelection/TuneCarButton", "click Canvas/TuneCar/Paint", "click Canvas/TuneCar/ColourPanel/Red/RedLocked");
		Assert.Equal("4000", Text("Canvas/HeaderBar/CoinText"));
		Assert.False(Active("Canvas/TuneCar/ColourPanel/Red/RedLocked"));
		Do("click Canvas/TuneCar/ColourPanel/Red");
		Color red = new Color(0.9f, 0.1f, 0.1f);
		Assert.Equal(red, Get<Renderer>("SelectedCar/Chassis/MainBody/default").sharedMaterial.color);
		Do("click Canvas/TuneCar/Back", "click Canvas/CarSelection/Next");
		// Car2 keeps its own grey, and going back to Car1 brings the red again.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Get<Renderer>("SelectedCar/Chassis/MainBody/default").sharedMaterial.color);
		Do("click Canvas/CarSelection/Prev");
		Assert.Equal(red, Get<Renderer>("SelectedCar/Chassis/MainBody/default").sharedMaterial.color);
		// After Restart the red is reapplied to the body and also to Spoiler1.
		Restart();
		Assert.Equal(red, Get<Renderer>("SelectedCar/Chassis/MainBody/default").sharedMaterial.color);
		Assert.Equal(red, Get<Renderer>("SelectedCar/Chassis/Parts/Spoiler1").sharedMaterial.color);
		Do("click Canvas/CarSelection/TuneCarButton", "click Canvas/TuneCar/Paint");
		Assert.False(Active("Canvas/TuneCar/ColourPanel/Red/RedLocked"));
		// Only the bought swatch unlocks; Blue stays locked.
		Assert.True(Active("Canvas/TuneCar/ColourPanel/Blue/BlueLocked"));
		NoErrors();
	}

	[Fact]
	public void WheelsAndTyresAreUnlockedFittedSavedAndReapplied() {
		Start(Player(5000, "Car1"));
		Do("click Canvas/CarSelection/TuneCarButton", "click Canvas/TuneCar/Wheels", "click Canvas/TuneCar/WheelsPanel/Wheel2/Wheel2Locked",
			"click Canvas/TuneCar/WheelsPanel/Wheel2", "click Canvas/TuneCar/Tyres", "click Canvas/TuneCar/TyresPanel/Tyre3/Tyre3Locked",
			"click Canvas/TuneCar/TyresPanel/Tyre3");
		// Wheel2 and Tyre3 together cost 3000, taking 5000 down to 2000.
		Assert.Equal("2000", Text("Canvas/HeaderBar/CoinText"));
		// Run 0 checks the car as fitted and run 1 after one Restart; the second Restart leaves a
		// third run for the panel checks below.
		for (int run = 0; run < 2; run++) {
			foreach (string w in new[] { "FL", "FR", "RL", "RR" }) {
				string model = "SelectedCar/WheelTransforms/Wheel_" + w + "/Wheel_" + w + "_Model/";
				// All four wheels must carry the new rim mesh and tyre material; StartsWith lets
				// the material name carry a suffix after Tyre3.
				Assert.Equal("Rim2", Get<MeshFilter>(model + "Wheel1/default").sharedMesh.name);
				Assert.StartsWith("Tyre3", Get<Renderer>(model + "Tyre/default").sharedMaterial.name);
			}
			Restart();
		}
		Do("click Canvas/CarSelection/TuneCarButton", "click Canvas/TuneCar/Wheels");
		Assert.False(Active("Canvas/TuneCar/WheelsPanel/Wheel2/Wheel2Locked"));
		Assert.True(Active("Canvas/TuneCar/WheelsPanel/Wheel3/Wheel3Locked"));
		NoErrors();
	}

	[Fact]
	public void SuspensionIsUnlockedAndItsTravelOffsetAndCamberAreSavedAndReapplied() {
		Start(Player(5000, "Car1"));
		Do("click Canvas/CarSelection/TuneCarButton", "click Canvas/TuneCar/Suspension");
		// Before the purchase the suspension sliders cannot be used.
		Assert.False(Get<Slider>("Canvas/TuneCar/SuspensionPanel/FrontSuspension").interactable);
		// Buying suspension costs 2000 (5000 down to 3000), after which the sliders are moved.
		Do("click Canvas/TuneCar/SuspensionPanel/PurchaseSuspension", "slide Canvas/TuneCar/SuspensionPanel/FrontSuspension 0.25",
			"slide Canvas/TuneCar/SuspensionPanel/RearOffset 0.05", "slide Canvas/TuneCar/SuspensionPanel/RearCamber 2");
		Assert.Equal("3000", Text("Canvas/HeaderBar/CoinText"));
		for (int run = 0; run < 2; run++) {
			// Indices 0 and 1 both get the front travel; rear camber 2 shows as 2 degrees on wheel
			// 3 and as 358, that is -2 wrapped into 0..360, on wheel 2, so the two wheels lean
			// mirrored.
			Wheel[] w = Car.GetComponent<CarController>().wheels;
			Assert.Equal(0.25f, w[0].suspensionTravel);
			Assert.Equal(0.25f, w[1].suspensionTravel);
			Assert.Equal(0.05f, w[3].Offset);
			Assert.Equal(2f, w[3].transform.eulerAngles.z, 2);
			Assert.Equal(358f, w[2].transform.eulerAngles.z, 2);
			Restart();
		}
		Do("click Canvas/CarSelection/TuneCarButton", "click Canvas/TuneCar/Suspension");
		Assert.True(Get<Slider>("Canvas/TuneCar/SuspensionPanel/FrontSuspension").interactable);
		Assert.False(Active("Canvas/TuneCar/SuspensionPanel/PurchaseSuspension"));
		NoErrors();
	}

	[Fact]
	public void BodyKitPartIsBoughtFittedSavedAndReapplied() {
		Start(Player(5000, "Car1"));
		Do("click Canvas/CarSelection/TuneCarButton", "click Canvas/TuneCar/Body", "click Canvas/TuneCar/BodyPanel/Spoilers");
		// An empty label marks a part that needs no purchase; a price marks one still to buy.
		Assert.Equal("", Text("Canvas/TuneCar/BodySpoilerPanel/Spoiler1/Text"));
		Assert.Equal("$1000", Text("Canvas/TuneCar/BodySpoilerPanel/Spoiler2/Text"));
		// The first click only buys (5000 to 4000) and clears the price; the spoiler is fitted by
		// the second click.
		Do("click Canvas/TuneCar/BodySpoilerPanel/Spoiler2");
		Assert.Equal("4000", Text("Canvas/HeaderBar/CoinText"));
		Assert.Equal("", Text("Canvas/TuneCar/BodySpoilerPanel/Spoiler2/Text"));
		Assert.False(Active("SelectedCar/Chassis/Parts/Spoiler2"));
		Do("click Canvas/TuneCar/BodySpoilerPanel/Spoiler2");
		// Fitting Spoiler2 hides Spoiler1; both runs check it, before and after a Restart.
		for (int run = 0; run < 2; run++) {
			Assert.True(Active("SelectedCar/Chassis/Parts/Spoiler2"));
			Assert.False(Active("SelectedCar/Chassis/Parts/Spoiler1"));
			Restart();
		}
		// Single fails unless exactly one part is saved for Car1: the fitted spoiler, with InUse
		// 1.
		PartList part = Saved().ListOfCars[0].Parts.Single();
		Assert.Equal("Spoilers Spoiler2 1", part.Category + " " + part.GameObjectName + " " + part.InUse);
		NoErrors();
	}

	[Fact]
	public void TunePanelsSwitchAndTheOrbitCameraMovesToEachPanelAndTurnsByDrag() {
		// Zero coins suffice: only panel switching and the camera are checked.
		Start(Player(0, "Car1"));
		Do("click Canvas/CarSelection/TuneCarButton");
		Assert.False(Active("Canvas/CarSelection"));
		Assert.True(Active("Canvas/TuneCar"));
		Transform cam = Find("Main Camera").transform;
		Do("click Canvas/TuneCar/Suspension");
		Assert.True(Active("Canvas/TuneCar/SuspensionPanel"));
		// Each panel puts the camera at a fixed offset from the car, to within 0.01.
		Assert.True(Vector3.Distance(Car.transform.position + new Vector3(-5f, -0.6f, 2.5f), cam.position) < 0.01f);
		Do("click Canvas/TuneCar/Body", "click Canvas/TuneCar/BodyPanel/FrontBars");
		Assert.False(Active("Canvas/TuneCar/SuspensionPanel"));
		Assert.True(Vector3.Distance(Car.transform.position + new Vector3(-1.3f, -0.4f, 5f), cam.position) < 0.01f);
		Do("click Canvas/TuneCar/Paint");
		Vector3 before = cam.position - Car.transform.position;
		// A 100-pixel horizontal drag, x 300 to 400, must turn the camera 30 degrees around the
		// car, within 1 degree, at the same distance; only the horizontal parts of the offsets go
		// into the angle.
		Do("touch 0 300 200 Began", "touch 0 400 200 Moved");
		Vector3 after = cam.position - Car.transform.position;
		Assert.Equal(30f, Vector3.Angle(new Vector3(before.x, 0, before.z), new Vector3(after.x, 0, after.z)), 1);
		Assert.Equal(before.magnitude, after.magnitude, 2);
		// The touch is ended before Back so no drag is left open.
		Do("touch 0 400 200 Ended", "click Canvas/TuneCar/Back");
		Assert.True(Active("Canvas/CarSelection"));
		Assert.False(Active("Canvas/TuneCar"));
		NoErrors();
	}

	[Fact]
	public void SelectingTheCarMergesItsMeshesKeepsItAndLoadsPrepCar() {
		Start(Player(0, "Car1", "Car2"));
		// Next then Select picks Car2, which the player owns, and 0.5 s lets PrepCar load.
		Do("click Canvas/CarSelection/Next", "click Canvas/CarSelection/Select", "wait 0.5");
		Assert.Contains("Banner ad destroyed", Log.ToString());
		Assert.Equal("PrepCar", Application.loadedLevelName);
		// Each wheel model and the chassis must have a ProcessedCarMesh with vertices, and the car
		// arrives with control off and the driving canvas disabled.
		foreach (Wheel w in Car.GetComponent<CarController>().wheels)
			Assert.True(w.model.transform.Find("ProcessedCarMesh").GetComponent<MeshFilter>().sharedMesh.vertices.Length > 0);
		Assert.True(Get<MeshFilter>("SelectedCar/Chassis/ProcessedCarMesh").sharedMesh.vertices.Length > 0);
		Assert.True(Get<MeshFilter>("SelectedCar/EnginePlaceHolder/StandardEngine/default"));
		Assert.False(Car.GetComponent<RCCCarControllerV2>().canControl);
		Assert.False(Get<Canvas>("RCCCanvas").enabled);
		// Four lines: power, torque, engine type and class of the selected car.
		Assert.Equal("250KW\n465NM\nEngine: V8\nClass: f", Text("Canvas/CarPower"));
		NoErrors();
	}

	[Fact]
	public void ExitDialogQuitsAndFacebookImportedCarsAndLeaderboardButtonsWork() {
		Start(Player(0, "Car1"));
		Assert.False(Active("Canvas/ExitDialog"));
		// The key must go down and then up before the exit dialog shows.
		Do("key Escape down", "key Escape up");
		Assert.True(Active("Canvas/ExitDialog"));
		Do("click Canvas/ExitDialog/No");
		Assert.False(Active("Canvas/ExitDialog"));
		Do("click Canvas/CarSelection/Facebook", "click Canvas/CarSelection/Leaderboards");
		Assert.Contains("OpenURL: https://www.facebook.com/ExampleGamePage", Log.ToString());
		Assert.Contains("Google Play: show leaderboards", Log.ToString());
		// Yes only sets QuitRequested; the game keeps running, so the test can go on to the
		// imported-cars button.
		Do("key Escape down", "key Escape up", "click Canvas/ExitDialog/Yes");
		Assert.True(EngineHost.QuitRequested);
		// 0.1 s is enough for Car_Selection_Import to load, and the banner is destroyed on
		// leaving.
		Do("click Canvas/CarSelection/ImportedCars", "wait 0.1");
		Assert.Contains("Banner ad destroyed", Log.ToString());
		Assert.Equal("Car_Selection_Import", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void SettingsAreKeptBetweenRunsAndUsedByTheCarInARace() {
		Start(Player(0, "Car1"));
		// Each choice is made in the settings screen; Restart then checks it was kept, and Race
		// checks that the car uses it.
		Do("click Canvas/HeaderBar/SettingsButton", "slide Canvas/Settings/SteeringSensitivitySlider 1.5",
			"toggle Canvas/Settings/Normal/AutomaticGears off", "toggle Canvas/Settings/Normal/UseGooglePlayServices off",
			"click Canvas/Settings/Normal/SteeringWheel", "click Canvas/Settings/Graphics");
		// Opening Graphics hides the Normal panel; Credits then hides Graphics.
		Assert.False(Active("Canvas/Settings/Normal"));
		Do("toggle Canvas/Settings/GraphicsPanel/AntiAliasing on", "slide Canvas/Settings/GraphicsPanel/SmokeSlider 3", "click Canvas/Settings/Credits");
		Assert.True(Active("Canvas/Settings/CreditsPanel"));
		Assert.False(Active("Canvas/Settings/GraphicsPanel"));
		Do("click Canvas/Settings/Close");
		Restart();
		// Log holds only this run's lines, so with Google Play services turned off no connect line
		// may appear.
		Assert.DoesNotContain("Google Play: connect", Log.ToString());
		Do("click Canvas/HeaderBar/SettingsButton");
		Assert.Equal(1.5f, Get<Slider>("Canvas/Settings/SteeringSensitivitySlider").value);
		Assert.False(Get<Toggle>("Canvas/Settings/Normal/AutomaticGears").isOn);
		Assert.False(Get<Toggle>("Canvas/Settings/Normal/UseGooglePlayServices").isOn);
		// This colour marks the chosen steering mode.
		Assert.Equal(new Color(0.57f, 0.6f, 0.26f), Get<Image>("Canvas/Settings/Normal/SteeringWheel").color);
		// Anti-aliasing is kept in PlayerPrefs as the string On.
		Assert.Equal("On", PlayerPrefs.GetString("AntiAliasing"));
		Do("click Canvas/Settings/Close");
		Race("Drag", "Drag1");
		Assert.Equal(1.5f, Car.GetComponent<CarController>().SteeringSensetivity);
		Assert.False(Car.GetComponent<Drivetrain>().automatic);
		Assert.True(Car.GetComponent<RCCCarControllerV2>().steeringWheelControl);
		// Smoke 3 comes out as a 0.9 maximum particle size on wheel 2, to 3 decimals.
		Assert.Equal(0.9f, Car.GetComponent<CarController>().wheels[2].GetComponentInChildren<EllipsoidParticleEmitter>().maxSize, 3);
		NoErrors();
	}

	[Fact]
	public void ButtonLayoutEditorSavesDraggedControlsAndResetsToDefaults() {
		Start(Player(0, "Car1"));
		string gas = "Canvas/Settings/ConfigureButtonsPanel/ButtonsLayout/UIPositionButtonsGasPedal";
		// SteeringButton is chosen first; the touch at 300,200 moves the gas pedal there, and
		// Apply saves the layout and closes the panel.
		Do("click Canvas/HeaderBar/SettingsButton", "click Canvas/Settings/Normal/SteeringButton",
			"click Canvas/Settings/Normal/ConfigureButtons", "touch 0 300 200 Began", "touch 0 300 200 Ended",
			"click Canvas/Settings/ConfigureButtonsPanel/ButtonsLayout/Apply");
		Assert.False(Active("Canvas/Settings/ConfigureButtonsPanel"));
		Restart();
		Do("click Canvas/HeaderBar/SettingsButton", "click Canvas/Settings/Normal/ConfigureButtons");
		// After Restart the pedal is still at 300,200.
		Assert.Equal(new Vector2(300, 200), Get<RectTransform>(gas).anchoredPosition);
		// Default puts the layout back, and that too must survive a Restart: the pedal returns to
		// -121,140.
		Do("click Canvas/Settings/ConfigureButtonsPanel/ButtonsLayout/Default");
		Restart();
		Do("click Canvas/HeaderBar/SettingsButton", "click Canvas/Settings/Normal/ConfigureButtons");
		Assert.Equal(new Vector2(-121, 140), Get<RectTransform>(gas).anchoredPosition);
		NoErrors();
	}

	[Fact]
	public void ASavedGameIsLoadedFromTheCloudIntoTheSave() {
		Start(Player(10, "Car1"));
		Do("cloud " + RepoFile("example/cloud-save.xml"), "click Canvas/HeaderBar/SettingsButton", "click Canvas/Settings/Normal/LoadFromCloud");
		// Loaded values replace the save: 10 coins become 60000, not 60010.
		Assert.Equal("60000", Text("Canvas/HeaderBar/CoinText"));
		Assert.Equal("25", Text("Canvas/HeaderBar/NotesText"));
		Assert.Equal(60000, Saved().coins);
		Assert.Equal(25, Saved().notes);
		NoErrors();
	}

	[Fact]
	public void CoinShopSetsUpTheStoreAndAnApprovedPurchaseAddsCoinsNotesAndMarksThePayer() {
		Start(Player(100, "Car1"));
		// The store's setup event is dispatched within the call, so 0.1 s is enough for Packs to
		// show and Connecting to hide.
		Do("click Canvas/HeaderBar/GetCoins", "click Canvas/GetCoins/Shop", "wait 0.1");
		Assert.True(Active("Canvas/GetCoins/Billing/Packs"));
		Assert.False(Active("Canvas/GetCoins/Billing/Connecting"));
		AndroidInAppPurchaseManager.ApproveForTest("coins_50000");
		Do("click Canvas/GetCoins/Billing/Packs/Coins2");
		// Coins2 adds 2000000 to the 100 held, giving 2000100, with 2000 notes, and pmade becomes
		// 1 for the paying player.
		Assert.Equal("2000100", Text("Canvas/HeaderBar/CoinText"));
		PlayerData saved = Saved();
		Assert.Equal(new[] { 2000100, 2000, 1 }, new[] { saved.coins, saved.notes, saved.pmade });
		// The purchase is consumed at once; the log line, spelt as the game writes it, carries
		// response 0, OK.
		Assert.Contains("Cousume Responce: 0", Log.ToString());
		NoErrors();
	}

	[Fact]
	public void RewardedAdButtonsShowAnAdAndRecordTheAdType() {
		Start(Player(0, "Car1"));
		Do("click Canvas/HeaderBar/GetCoins");
		// Ad1 to Ad4 each record their own number as the ad type.
		for (int i = 1; i <= 4; i++) {
			Do("click Canvas/GetCoins/Ad" + i);
			Assert.Equal(i, MyGameData.control.adtype);
		}
		// Each click shows one ad, so the log has four such lines.
		Assert.Equal(4, Log.ToString().Split('\n').Count(l => l.Contains("Unity Ads: ad shown")));
		Do("click Canvas/GetCoins/Close");
		Assert.False(Active("Canvas/GetCoins"));
		NoErrors();
	}

	[Fact]
	public void FacebookLikeCheckAndLeaderboardButton() {
		Start(Player(0, "Car1"));
		Do("click Canvas/CarSelection/Like", "click Canvas/CarSelection/CheckLike", "click Canvas/CarSelection/LeaderboardButton");
		string log = Log.ToString();
		Assert.Contains("Facebook: login (email,publish_actions)", log);
		Assert.Contains("OpenURL: https://www.facebook.com/ExampleRacingPage", log);
		Assert.Contains("[Status] Current user does not like ", log);
		Assert.Contains("Google Play: show leaderboards", log);
		NoErrors();
	}
}
