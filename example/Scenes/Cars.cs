// The cars: one builder for every player car template, the AI car, and the on-screen controls canvas.
using UnityEngine;

/// <summary>
/// Builders for the car objects; Car wires each car to the canvas that Controls returns.
/// </summary>
static class Cars {
	/// <summary>
	/// Each name becomes a control on RCCCanvas, and Car looks each one up by the same name, so the
	/// two lists must stay in step.
	/// </summary>
	static readonly string[] Pedals = { "GasPedal", "BrakePedal", "LeftArrow", "RightArrow", "Handbrake", "Boost", "Reset", "ShiftUp", "ShiftDown" };

	// "RCCCanvas": the controls canvas the cars read, carried into the races.
	public static Transform Controls() {
		Canvas c = B.Canvas("RCCCanvas");
		c.Add<RCCDashboardInputs>();
		foreach (string p in Pedals) B.Img(c.transform, p).Add<RCCUIController>();
		// B.Ui gives these needles RectTransforms, so the casts in Car succeed.
		B.Ui("RPMNeedle", c.transform);
		B.Ui("KMHNeedle", c.transform);
		return c.transform;
	}
	/// <summary>
	/// Find returns null for a name that isn't on the canvas, and the GetComponent call then
	/// throws.
	/// </summary>
	static RCCUIController Pedal(Transform rcc, string name) { return rcc.Find(name).GetComponent<RCCUIController>(); }

	// A car whose root stands on the ground: wheels ride 0.45 m up, the body sits above them.
	public static GameObject Car(string name, Transform parent, Transform rcc, int price, bool mobile, bool enginePlaceHolder, string engine, int power, int torque, int weight) {
		GameObject car = B.Go(name, parent);
		car.tag = "Player";
		car.Add<Rigidbody>().mass = weight;
		// The body box is 1.8 wide, 0.6 tall and 4.2 long with its centre 0.8 up, so it spans 0.5
		// to 1.1 above the root.
		BoxCollider body = car.Add<BoxCollider>();
		body.center = new Vector3(0, 0.8f, 0);
		body.size = new Vector3(1.8f, 0.6f, 4.2f);
		Material paint = B.Mat(name + "Ext1"), rim = B.Mat("Rim"), tyre = B.Mat("Tyre"), metal = B.Mat("Engine");

		Transform chassis = B.Go("Chassis", car.transform).transform;
		B.Model("default", B.Go("MainBody", chassis).transform, paint, 0, 0.8f, 0);
		Transform parts = B.Go("Parts", chassis).transform;
		// Two of each kind (FrontBar1, FrontBar2 and so on) match the GameObjectName values that
		// Scenes.Content lists for each car; all start active.
		foreach (string k in new[] { "FrontBar", "RearBar", "Sideskirt", "Bonnet", "Spoiler", "Guard" })
			for (int i = 1; i <= 2; i++) B.Model(k + i, parts, paint, 0, 1, 0);
		RCCCarControllerV2 rc = car.Add<RCCCarControllerV2>();
		rc.BrakeLight1 = B.Lt(chassis, "BrakeLight1");
		rc.BrakeLight2 = B.Lt(chassis, "BrakeLight2");

		// Engine models: a stock one and three stages of turbo and supercharger.
		CarDetails d = car.Add<CarDetails>();
		// enginePlaceHolder only changes the holder's name. Both kinds sit 0.7 up and 1.2 forward.
		Transform eng = B.Go(enginePlaceHolder ? "EnginePlaceHolder" : "Engine", car.transform, 0, 0.7f, 1.2f).transform;
		GameObject Engine(string n) { GameObject e = B.Go(n, eng); B.Model("default", e.transform, metal); return e; }
		d.StandardEngine = Engine("StandardEngine");
		d.Stage1Turbo = Engine("Stage1Turbo"); d.Stage2Turbo = Engine("Stage2Turbo"); d.Stage3Turbo = Engine("Stage3Turbo");
		d.Stage1Supercharger = Engine("Stage1Supercharger"); d.Stage2Supercharger = Engine("Stage2Supercharger"); d.Stage3Supercharger = Engine("Stage3Supercharger");
		d.Price = price; d.GameObjectName = name; d.EngineType = engine;
		// Gears = 6 matches the six forward ratios given to the drivetrain below.
		d.BaseWeight = weight; d.BaseEnginePower = power; d.BaseEngineTorque = torque; d.Gears = 6; d.BaseSpeed = 200;

		Transform wt = B.Go("WheelTransforms", car.transform).transform;
		string[] wn = { "FL", "FR", "RL", "RR" };
		Wheel[] w = new Wheel[4];
		for (int i = 0; i < 4; i++) {
			// Even i goes left (-0.8) and odd i right, and the first two are front (z 1.35): i = 3
			// gives Wheel_RR at (0.8, 0.45, -1.35).
			GameObject g = B.Go("Wheel_" + wn[i], wt, i % 2 == 0 ? -0.8f : 0.8f, 0.45f, i < 2 ? 1.35f : -1.35f);
			// The visible model sits 0.11 below its wheel transform.
			GameObject model = B.Go("Wheel_" + wn[i] + "_Model", g.transform, 0, -0.11f, 0);
			B.Model("default", B.Go("Wheel1", model.transform).transform, rim);
			B.Model("default", B.Go("Tyre", model.transform).transform, tyre);
			w[i] = g.Add<Wheel>();
			w[i].model = model;
			// Only the two front wheels get steering angles (30, and 10 for highspeedsteerAngle).
			if (i < 2) { w[i].maxSteeringAngle = 30; w[i].highspeedsteerAngle = 10; }
			else {
				// Rear brakes lighter so they don't lock first; the handbrake holds the rear wheels.
				w[i].brakeFrictionTorque = 800; w[i].handbrakeFrictionTorque = 3000;
				// Only the rear wheels carry a smoke emitter.
				B.Go("Smoke", g.transform).Add<EllipsoidParticleEmitter>();
			}
		}
		CarController cc = car.Add<CarController>();
		cc.wheels = w;
		cc.centerOfMass = B.Go("CenterOfMass", car.transform, 0, 0.25f, 0.1f).transform;
		// The drivetrain is fetched here, not added, so the lines below need one already on the
		// car.
		Drivetrain dt = car.GetComponent<Drivetrain>();
		// Only the two rear wheels are driven.
		dt.poweredWheels = new Wheel[] { w[2], w[3] };
		// Reverse, neutral, then six forward ratios from 3.4 down to 0.82.
		dt.gearRatios = new float[] { -3.2f, 0, 3.4f, 2.2f, 1.6f, 1.25f, 1f, 0.82f };
		dt.maxPower = power; dt.maxTorque = torque;
		// One anti-roll bar per axle, each pairing its left and right wheel.
		AntiRollBar front = car.Add<AntiRollBar>(), rear = car.Add<AntiRollBar>();
		front.wheel1 = w[0]; front.wheel2 = w[1];
		rear.wheel1 = w[2]; rear.wheel2 = w[3];
		car.Add<AerodynamicResistance>().coefficients = new Vector3(3, 4, 0.3f);
		car.Add<TractionHelper>();
		chassis.gameObject.Add<CombineChildren>();
		SoundController s = car.Add<SoundController>();
		s.engine = B.Clip(engine); s.engineIdle = B.Clip(engine + "Idle"); s.crashClips = new[] { B.Clip("Crash") };

		// Driver input: on-screen controls or keyboard, both wired to the controls canvas; held until a race.
		rc.mobileController = mobile;
		rc.dashBoard = true;
		rc.canControl = false;
		rc.gasPedalUI = Pedal(rcc, "GasPedal"); rc.brakePedalUI = Pedal(rcc, "BrakePedal");
		rc.leftArrowUI = Pedal(rcc, "LeftArrow"); rc.rightArrowUI = Pedal(rcc, "RightArrow");
		rc.handbrakeUI = Pedal(rcc, "Handbrake"); rc.boostUI = Pedal(rcc, "Boost"); rc.ResetUI = Pedal(rcc, "Reset");
		rc.ShiftUpUI = Pedal(rcc, "ShiftUp"); rc.ShiftDownUI = Pedal(rcc, "ShiftDown");
		rc.UIInputs = rcc.GetComponent<RCCDashboardInputs>();
		// These casts work because Controls built the needles with B.Ui.
		rc.RPMNeedle = (RectTransform)rcc.Find("RPMNeedle");
		rc.KMHNeedle = (RectTransform)rcc.Find("KMHNeedle");
		rc.steeringWheelTexture = new Texture2D(4, 4);
		return car;
	}

	// An AI car: a body the AI plug-in drives along its waypoints at topSpeed (m/s).
	public static SAICSmartAICar AICar(string name, Transform parent, float x, float y, float z, float topSpeed) {
		GameObject g = B.Go(name, parent, x, y, z);
		g.tag = "AI";
		// Fixed at 1200 kg, with the same body box as the player cars.
		g.Add<Rigidbody>().mass = 1200;
		BoxCollider body = g.Add<BoxCollider>();
		body.center = new Vector3(0, 0.8f, 0);
		body.size = new Vector3(1.8f, 0.6f, 4.2f);
		B.Model("default", B.Go("Body", g.transform).transform, B.Mat("AIExt1"), 0, 0.8f, 0);
		SAICSmartAICar ai = g.Add<SAICSmartAICar>();
		ai.topSpeed = topSpeed;
		return ai;
	}
}
