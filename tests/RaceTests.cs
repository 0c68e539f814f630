// What the player does on the preparation screen and in the races, one test each.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class RaceTests {
	static bool Interactable(string path) { return Get<Button>(path).interactable; }

	[Fact]
	public void PrepCarModeMenusShowTracksLockedOrUnlockedAndATrackIsUnlockedWithCoins() {
		Start(Player(5000, "Car1"));
		Do("click Canvas/CarSelection/Select", "wait 0.5", "click Canvas/MainMenu/Drift");
		Assert.True(Active("Canvas/GameModeDrift"));
		Assert.True(Interactable("Canvas/GameModeDrift/Drift1Button"));
		Assert.False(Active("Canvas/GameModeDrift/Drift1Unlock"));
		Assert.False(Interactable("Canvas/GameModeDrift/Drift2Button"));
		Assert.Equal("2000", Text("Canvas/GameModeDrift/Drift2Unlock/Text"));
		Do("click Canvas/GameModeDrift/Drift2Unlock");
		Assert.True(Interactable("Canvas/GameModeDrift/Drift2Button"));
		Assert.False(Active("Canvas/GameModeDrift/Drift2Unlock"));
		Assert.Equal("3000", Text("Canvas/HeaderBar/CoinText"));
		Assert.Contains(Saved().Options, o => o.Category == "TrackU" && o.GameObjectName == "Drift2");
		Do("click Canvas/GameModeDrift/Back", "click Canvas/MainMenu/Burnout");
		Assert.False(Active("Canvas/GameModeDrift"));
		Assert.True(Active("Canvas/GameModeBurnout"));
		NoErrors();
	}

	[Fact]
	public void EngineSwapChangesPowerTorqueClassSoundAndWeight() {
		Start(Player(0, "Car1", "Car2"));
		Do("click Canvas/CarSelection/Next", "click Canvas/CarSelection/Select", "wait 0.5", "click Canvas/EngineMenu/Engine", "click Canvas/EnginesPanel/V1080");
		// The 380KW shown on the prep screen matches the maxPower of 380000 checked in the race,
		// so the drivetrain holds power in watts. The mass, power and sound are read only after
		// the drift track has loaded, so the swap has to carry over from the preparation screen
		// into the race.
		Assert.Equal("380KW\n495NM\nEngine: V10\nClass: e", Text("Canvas/CarPower"));
		Do("click Canvas/EnginesPanel/Back", "click Canvas/MainMenu/Drift", "click Canvas/GameModeDrift/Drift1Button", "wait 0.5");
		Assert.Equal(1450f, Car.GetComponent<Rigidbody>().mass);
		Assert.Equal(380000f, Car.GetComponent<Drivetrain>().maxPower);
		Assert.Equal("V10", Get<AudioSource>("SelectedCar/engineSound").clip.name);
		NoErrors();
	}

	[Fact]
	public void UpgradeStageIsBoughtDowngradedAndRefittedFreeAndABlowOffValveIsChosen() {
		Start(Player(10000, "Car1"));
		string up = "Canvas/EngineModsPanel/Upgrades/";
		Do("click Canvas/CarSelection/Select", "wait 0.5", "click Canvas/MainMenu/Tuning", "click Canvas/EngineModsPanel/Exhaust");
		Assert.Equal("$1000", Text(up + "Upgrade/Text"));
		Assert.False(Interactable(up + "Downgrade"));
		Do("click " + up + "Upgrade");
		Assert.Equal("9000", Text("Canvas/HeaderBar/CoinText"));
		Assert.Equal("$2000", Text(up + "Upgrade/Text"));
		Assert.Equal(Color.white, Get<Image>(up + "Stage1").color);
		Do("click " + up + "Downgrade");
		Assert.Equal("+", Text(up + "Upgrade/Text"));
		Assert.NotEqual(Color.white, Get<Image>(up + "Stage1").color);
		Do("click " + up + "Upgrade");
		Assert.Equal("9000", Text("Canvas/HeaderBar/CoinText"));
		Assert.Equal(Color.white, Get<Image>(up + "Stage1").color);
		Assert.Equal("Parts Fitted:\n\nExhaust stage 1\n+2%", Text(up + "CategoryDescription"));
		Do("click Canvas/EngineModsPanel/Back");
		// Only the start of the power text is checked, so the torque, engine and class lines that
		// follow may change without breaking this test.
		Assert.StartsWith("153KW", Text("Canvas/CarPower"));
		Do("click Canvas/MainMenu/Tuning", "click Canvas/EngineModsPanel/Turbo", "click " + up + "Bov2");
		// The chosen valve is stored as BovType 2 and drawn fully opaque, while the other valve is
		// dimmed to half alpha.
		Assert.Equal(2, PlayerPrefs.GetInt("BovType"));
		Assert.Equal(1f, Get<Image>(up + "Bov2").color.a);
		Assert.Equal(0.5f, Get<Image>(up + "Bov1").color.a);
		NoErrors();
	}

	[Theory]
	[InlineData("Drift", "Drift1", "Drift")]
	[InlineData("Burnout", "Burnout1", "Burnout")]
	[InlineData("Highway", "HighwayBattle1", "Highway")]
	[InlineData("Race", "Race1", "Highway")]
	[InlineData("Drag", "Drag1", "Highway")]
	public void StartingAModePreparesTheCarLoadsTheTrackAndComesBackToTheGarage(string menu, string track, string mode) {
		Start(Player(0, "Car1"));
		Race(menu, track);
		RCCCarControllerV2 rc = Car.GetComponent<RCCCarControllerV2>();
		Assert.Equal(mode, rc.Mode);
		Assert.True(rc.canControl);
		Assert.True(Get<Canvas>("RCCCanvas").enabled);
		Do("click Canvas/EndRace", "wait 3.5");
		Assert.Equal("PrepCar", Application.loadedLevelName);
		Do("click Canvas/Back", "wait 0.5");
		Assert.Equal("Car_Selection_Inbuilt", Application.loadedLevelName);
		Assert.Equal("Car1", Car.GetComponent<CarDetails>().GameObjectName);
		NoErrors();
	}

	[Fact]
	public void ScreenshotButtonSavesToTheGallery() {
		Start(Player(0, "Car1"));
		Do("click Canvas/CarSelection/Select", "wait 0.5", "click Canvas/Screenshot");
		// The saved name must end in a date and time stamp such as 2024-01-31_13-05-09, followed
		// by a newline in the log.
		Assert.Matches(@"Screenshot saved to gallery: \S*-\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2}\n", Log.ToString());
		NoErrors();
	}

	[Fact]
	public void KeyboardDrivesSteersAndBrakesTheCarAndRReloadsTheScene() {
		Start(Player(0, "Car1"));
		Race("Drift", "Drift1");
		Drivetrain dt = Car.GetComponent<Drivetrain>();
		Vector3 start = Car.transform.position;
		Do("key UpArrow down", "wait 3");
		// Three seconds of throttle must reach a speed above 20 and more than 1000 rpm, with the
		// engine sound playing.
		Assert.True(dt.speed > 20, "speed " + dt.speed);
		Assert.True(dt.rpm > 1000, "rpm " + dt.rpm);
		Assert.True(Get<AudioSource>("SelectedCar/engineSound").isPlaying);
		Assert.NotEqual(Quaternion.identity, Get<RectTransform>("RCCCanvas/RPMNeedle").rotation);
		// DeltaAngle maps the needle's z angle into the range -180 to 180, and the assertion
		// allows one degree either way. For example, a speed of 60 must put the needle at about
		// -35 degrees.
		Assert.Equal(25 - dt.speed, Mathf.DeltaAngle(0, Get<RectTransform>("RCCCanvas/KMHNeedle").eulerAngles.z), 1);
		Do("key LeftArrow down", "wait 1");
		// Holding left for one second must give full left lock, -1, and turn the car's heading
		// into the range 180 to 355 degrees.
		Assert.Equal(-1f, Car.GetComponent<RCCCarControllerV2>().SteeringOutput);
		Assert.InRange(Car.transform.eulerAngles.y, 180f, 355f);
		Do("key LeftArrow up", "key UpArrow up", "key DownArrow down", "wait 0.1");
		// The brake light must reach intensity 3 within 0.1 seconds of pressing the brake. In the
		// next 1.5 seconds of braking the speed must fall by more than 10.
		Assert.Equal(3f, Light("SelectedCar/Chassis/BrakeLight1"));
		float fast = dt.speed;
		Do("wait 1.5", "key DownArrow up");
		Assert.True(dt.speed < fast - 10, fast + " -> " + dt.speed);
		// By this point about 5.6 seconds of driving have passed (3 + 1 + 0.1 + 1.5), so a race
		// timer above 5 shows that it counted the whole run. Pressing R must reset it below 0.5.
		Assert.True(Get<StartLevel>("Scene Objects").RaceTimer > 5);
		Do("key R down", "key R up", "wait 0.2");
		Assert.True(Get<StartLevel>("Scene Objects").RaceTimer < 0.5f);
		Assert.True(Vector3.Distance(start, Car.transform.position) > 10);
		NoErrors();
	}

	[Fact]
	public void CamerasFollowTheCar() {
		Start(Player(0, "Car1"));
		Race("Drift", "Drift1");
		Do("key UpArrow down", "wait 3", "key UpArrow up");
		Vector3 car = Car.transform.position;
		// The chase camera keeps a distance of 7, and the check allows 4 to 12 because the car is
		// still moving. The top camera must sit 40 units along the car's up vector, and the orbit
		// camera must start at a fixed world offset of (0, 0.5, -10).
		Assert.Equal(7f, Get<RCCCarCamera>("Main Camera").distance);
		Assert.InRange(Vector3.Distance(Find("Main Camera").transform.position, car), 4f, 12f);
		Assert.True(Vector3.Distance(car + Car.transform.up * 40, Find("TopCamera").transform.position) < 1);
		Assert.True(Vector3.Distance(car + new Vector3(0, 0.5f, -10), Find("OrbitCamera").transform.position) < 1);
		// A finger dragged 100 pixels sideways turns the orbit camera 50 degrees round the car.
		Do("touch 0 300 200 Began", "touch 0 400 200 Moved");
		Vector3 orbit = Find("OrbitCamera").transform.position - Car.transform.position;
		// The drag must turn the offset about the world Y axis only, so the height of 0.5 and the
		// radius of 10 stay the same.
		Assert.True(Vector3.Distance(Quaternion.Euler(0, 50, 0) * new Vector3(0, 0.5f, -10), orbit) < 0.01f);
		Do("touch 0 400 200 Ended");
		Transform fixedCam = Find("FixedCamera").transform;
		// A dot product above 0.99 means the fixed camera points within about 8 degrees of the
		// car.
		Assert.True(Vector3.Dot(fixedCam.forward, (car - fixedCam.position).normalized) > 0.99f);
		// Backing up fast with the brake held swings the chase camera to face the way the car goes.
		Do("key DownArrow down", "wait 6");
		// A dot product above 0.9 keeps the chase camera within about 25 degrees of the direction
		// the car is moving.
		Assert.True(Vector3.Dot(Find("Main Camera").transform.forward, Car.GetComponent<Rigidbody>().velocity.normalized) > 0.9f);
		NoErrors();
	}

	[Fact]
	public void DragRaceStagesCountsDownGoesGreenAndFillsTheTimeslipInOrder() {
		Start(Player(0, "Car1"));
		// A drift run that turns the car first: the drag strip still gets it straight, still and in first gear.
		Race("Drift", "Drift1");
		Do("key UpArrow down", "key LeftArrow down", "wait 3", "key LeftArrow up", "key UpArrow up", "click Canvas/EndRace", "wait 3.5",
			"click Canvas/MainMenu/Drag", "click Canvas/GameModeDrag/Drag1Button", "wait 2");
		// Two seconds after loading, both stage lights are lit but the green light is not. It
		// turns on two seconds later, and the race timer then reads 0.2 to 1.2, so the timer
		// counts from about the green light.
		Assert.Equal(8f, Light("Tree/Stage1_1"));
		Assert.Equal(8f, Light("Tree/Stage2_1"));
		Assert.Equal(0f, Light("Tree/LightGo"));
		Do("wait 2");
		Assert.Equal(8f, Light("Tree/Light3"));
		Assert.Equal(8f, Light("Tree/LightGo"));
		Assert.InRange(Get<StartLevel>("Scene Objects").RaceTimer, 0.2f, 1.2f);
		Assert.False(Get<Canvas>("Timeslip").enabled);
		Do("key UpArrow down", "wait 18", "key UpArrow up");
		Assert.True(Get<Canvas>("Timeslip").enabled);
		DragTiming t = Get<DragTiming>("DragTiming");
		// The leading 0 makes the reaction time itself positive. The loop then requires each split
		// to come later than the one before, from the 60 foot mark to the quarter mile. On a
		// failure, the message lists the whole chain.
		float[] times = { 0, t.TimeRT, t.Time60ft, t.Time330ft, t.Time18, t.Time1000, t.Time14 };
		for (int i = 1; i < times.Length; i++) Assert.True(times[i - 1] < times[i], string.Join(" < ", times));
		Assert.Equal(t.Time60ft.ToString(), Text("Timeslip/Time60ft"));
		Assert.Equal(t.Time14.ToString(), Text("Timeslip/Time14"));
		Assert.True(t.SpeedMPH14 > t.SpeedMPH18 && t.SpeedMPH18 > 0);
		Assert.Equal((t.SpeedMPH14 / 1.6f).ToString(), Text("Timeslip/SpeedMPH14"));
		Assert.Equal(0f, Light("Tree/LightRed"));
		// Ended at speed: the next run starts in first gear, with no red light.
		Do("click Timeslip/Continue", "wait 3.5", "click Canvas/MainMenu/Drag", "click Canvas/GameModeDrag/Drag1Button");
		// The second run puts the car back at z = -5. After 0.1 seconds it must be in gear 2, the
		// gear the comment above calls first, with every wheel turning slower than 1 either way.
		// The tree still goes green, with no red light, 3.6 seconds later.
		Assert.Equal(-5f, Car.transform.position.z);
		Do("wait 0.1");
		Assert.Equal(2, Car.GetComponent<Drivetrain>().gear);
		Assert.All(Car.GetComponent<CarController>().wheels, w => Assert.InRange(w.angularVelocity, -1f, 1f));
		Do("wait 3.6");
		Assert.Equal(8f, Light("Tree/LightGo"));
		Assert.Equal(0f, Light("Tree/LightRed"));
		NoErrors();
	}

	[Fact]
	public void AICarsRaceFromTheGridAndTheFinishLineGivesThePlaceAndEndsTheLevel() {
		Start(Player(0, "Car1"));
		Race("Race", "Race1", 0.1f);
		SAICSmartAICar[] ai = GameObject.FindGameObjectsWithTag("AI").Select(g => g.GetComponent<SAICSmartAICar>()).ToArray();
		Assert.Equal(3, ai.Length);
		Assert.All(ai, a => Assert.True(a.canControl));
		Do("key UpArrow down", "wait 17", "key UpArrow up");
		Assert.Equal(1, Get<StartLevel>("Scene Objects").Position);
		Assert.Equal("Position: 1", Text("Canvas/LevelText"));
		Assert.False(Car.GetComponent<RCCCarControllerV2>().canControl);
		Do("wait 3.5");
		Assert.Equal("PrepCar", Application.loadedLevelName);
		NoErrors();
	}
}
