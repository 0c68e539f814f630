/*
 * Each frame, reads driver outputs from the RCCCarControllerV2 component on the same object,
 * smooths them into steering, throttle and brake values, and writes them to the Drivetrain and to
 * every Wheel. Start must run first, because it caches these components and adjusts the
 * rigidbody's centre of mass and inertia. Steering eases toward its target at rates that slow with
 * speed. Throttle and brake ramp according to the drivetrain's slip ratio. Shifting is latched
 * through Shifted, and lastShiftTime fades throttle back in after each shift.
 */
using UnityEngine;

[RequireComponent(typeof(Drivetrain))]
public class CarController : MonoBehaviour {

	public Wheel[] wheels;
	public Transform centerOfMass;
	private float brake;
	private float throttle;
	private float throttleInput;
	private float clutch;
	private float steering;
	private float handbrake;

	private float lastShiftTime = -1.0f;
	[HideInInspector]
	public Drivetrain drivetrain;
	public float shiftSpeed = 0.8f;
	public float throttleTime = 1.0f;
	public float throttleTimeTraction = 10.0f;
	public float throttleReleaseTime = 0.5f;
	public float throttleReleaseTimeTraction = 0.1f;
	public bool tractionControl = true;
	/// <summary>
	/// Divides each term by the wheel count, so this gives the mean; an empty array returns 0.
	/// </summary>
	public float slipVelo {
		get {
			float velo = 0.0f;
			foreach (Wheel wheel in wheels) {
				velo += wheel.slipVelo / wheels.Length;
			}
			return velo;
		}
	}

	private RCCCarControllerV2 Controls;

	private Rigidbody rigid;


	public float SteeringSensetivity = 1;
	public float steerTime = 1.2f;
	public float veloSteerTime = 0.1f;
	public float steerReleaseTime = 0.6f;
	public float steerCorrectionFactor = 4;

	public int Shifted;

	public float veloSteerReleaseTime;

	[HideInInspector]
	public string LoadedLevel;

	public float inertiaFactor = 1.5f;

	/// <summary>
	/// Indices 0 and 1 are treated as the front axle and 2 and 3 as the rear; any other Axle string
	/// changes nothing.
	/// </summary>
	public void SetWheelOffset(string Axle, float Amount)
	{
		if (Axle == "Front")
		{
			wheels[0].Offset = Amount;
			wheels[1].Offset = Amount;
		}
		else if (Axle == "Rear")
		{
			wheels[2].Offset = Amount;
			wheels[3].Offset = Amount;
		}
	}

	void Start() {

		if (centerOfMass != null)
			GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
			
		// Multiplies the tensor already on the rigidbody, so 1.5 raises rotational resistance by
		// half.
		GetComponent<Rigidbody>().inertiaTensor *= inertiaFactor;
		
		drivetrain = GetComponent(typeof(Drivetrain)) as Drivetrain;
		Controls = GetComponent(typeof(RCCCarControllerV2)) as RCCCarControllerV2;
		rigid = GetComponent<Rigidbody>();

	}

	void Update() {
		Vector3 camFwd = transform.forward;
		float V = rigid.velocity.magnitude;
		Vector3 velN = rigid.velocity * (1.0f / V);
		// Signed angle in radians between the direction of travel and the car's forward axis; the
		// clamp keeps Asin inside its domain.
		float signedAngVelo = -Mathf.Asin(Mathf.Clamp(Vector3.Cross(velN, camFwd).y, -1.0f, 1.0f));
		// Example: 0.1 rad of slip with a 30 degree limit (0.524 rad) gives about 0.19.
		float veloSteering = signedAngVelo / (wheels[0].maxSteeringAngle * Mathf.Deg2Rad);
		if (V < 1) {
			veloSteering = 0;
		}
		float target = 0;
		target = Controls.SteeringOutput;
		
		if (target < steering) {
			// Moving back toward centre uses the release times, otherwise the steer times; both
			// grow with speed, e.g. 1/(1.2+0.1*10) is about 0.45 per second at 10 m/s.
			float timeToMapC = steering > 0 ? 1.0f / (steerReleaseTime + veloSteerReleaseTime * V) : 1.0f / (steerTime  + veloSteerTime * V);
			if (steering > veloSteering) {
				timeToMapC *= 1.0f + (steering - veloSteering) * steerCorrectionFactor;
			}
			steering -= timeToMapC * Time.deltaTime;
			// Stops the step from overshooting the target.
			if (target > steering) {
				steering = target;
			}
		} else if (target > steering) {
			float timeToMapN = steering < 0.0f ? 1.0f / (steerReleaseTime + veloSteerReleaseTime * V) : 1.0f / (steerTime + veloSteerTime * V);
			if (steering < veloSteering) {
				timeToMapN *= 1.0f + (veloSteering - steering) * steerCorrectionFactor;
			}
			steering += timeToMapN * Time.deltaTime;
			if (target < steering) {
				steering = target;
			}
		}
		
		// Adds yaw torque scaled by steering target and accelerator above 5 m/s and above gear 1;
		// Drift mode uses twice the factor.
		if (rigid.velocity.magnitude > 5 && drivetrain.gear > 1)
		{
			if (Controls.Mode == "Drift")
			{
			rigid.AddRelativeTorque (((transform.up * (target * Controls.AcceleratorPedalOutput)) * 4000) * SteeringSensetivity);
			}
			else
			{
			rigid.AddRelativeTorque (((transform.up * (target * Controls.AcceleratorPedalOutput)) * 2000) * SteeringSensetivity);
			}
			
			
		}
		
		// With steering near centre in Drift above 10 m/s, steering is set to the flat
		// heading-to-velocity angle over the max steering angle, e.g. 15 of 30 degrees gives 0.5,
		// clamped to ±1.
		if (target < 0.1f && target > -0.1f)
		{
			if (rigid.velocity.magnitude > 10 && Controls.Mode == "Drift")
			{
			Vector3 fwd = transform.forward;
			fwd.y = 0;
			Vector3 velo = rigid.velocity;
	    	velo.y = 0;

	    		var ang = Vector3.Angle(fwd, velo);
	    		var cross = Vector3.Cross(fwd, velo);

	    		if (cross.y < 0) ang = -ang;
	    		
	    		float targ = ang*1/wheels[0].maxSteeringAngle;
	    		if (targ > 1)
	    			targ = 1;
	    		else if (targ < -1)
	    			targ = -1;
			steering = targ;
			}
			 

		}
		
				float throt = Controls.AcceleratorPedalOutput;
				float brak = Controls.BrakePedalOutput;

		// With an automatic drivetrain in gear 0 the pedal roles are swapped.
		if (drivetrain.automatic && drivetrain.gear == 0)
		{
			throt = Controls.BrakePedalOutput;
			brak = Controls.AcceleratorPedalOutput;
		}
		
		
		
		// Holding Left Shift ramps throttle at throttleTime whatever the slip.
		if (Input.GetKey (KeyCode.LeftShift))
			{
			throttle += Time.deltaTime / throttleTime;
			throttleInput += Time.deltaTime / throttleTime;
		}
		else if (throt > 0.1f) 
		{
			// Below 0.1 slip throttle reaches full after throttleTime seconds; above it, traction
			// control makes throttle fall instead of rising slowly.
			if (drivetrain.slipRatio < 0.1f) {
				throttle += Time.deltaTime / throttleTime;
				
			}
			else if (!tractionControl) {

				throttle += Time.deltaTime / throttleTimeTraction;

			}
			else {
				throttle -= Time.deltaTime / throttleReleaseTime;			

			}
			
			// Resetting negative throttleInput first lets the pedal take effect at once after
			// braking.
			if (throttleInput < 0) throttleInput = 0;
			throttleInput += Time.deltaTime / throttleTime;
			
			brake = 0;
		}
		else if (drivetrain.slipRatio < 0.2f) {
			throttle -= Time.deltaTime / throttleReleaseTime;
			
		}
		else {
			throttle -= Time.deltaTime / throttleReleaseTimeTraction;
			
		}
		
		if (!drivetrain.changingGear) {
			throttle = Mathf.Clamp01(throttle);
		}
		else {
			throttle = 0;
		}
		

		
		// Braking zeroes throttle and pulls throttleInput toward -1.
		if (brak > 0.1f) 
		{
			if (drivetrain.slipRatio < 0.2f) {
				brake += Time.deltaTime / throttleTime;
				
			}
			else {
				brake += Time.deltaTime / throttleTimeTraction;
				
			}
			
			throttle = 0;
			throttleInput -= Time.deltaTime / throttleTime;
		}
		else if (drivetrain.slipRatio < 0.2f) {
			brake -= Time.deltaTime / throttleReleaseTime;
			
		}
		else {
			brake -= Time.deltaTime / throttleReleaseTimeTraction;
			
		}
		
		
		brake = Mathf.Clamp01(brake);
		throttleInput = Mathf.Clamp(throttleInput, -1, 1);
		handbrake = Controls.HandBrakeOutput;
		// Throttle fades back in over shiftSpeed seconds, e.g. half at 0.4 s with 0.8; since
		// lastShiftTime starts at -1, v is 1 from the start.
		float v = Mathf.Clamp01((Time.time - lastShiftTime) / shiftSpeed);
		
		
		drivetrain.throttle = throttle * v;
		// The drivetrain gets the raw pedal value, while the wheels get the smoothed brake.
		drivetrain.brakeInput = brak;
		drivetrain.throttleInput = throttleInput;
		




			 
		// Shifted clears only when both outputs are 0, so a held button shifts once; if both are 1
		// together, only the upshift runs.
		if (Controls.ShiftUpOutput == 0 && Controls.ShiftDownOutput == 0)
		{
			Shifted = 0;
		}

	    if (Controls.ShiftUpOutput == 1 && Shifted == 0){
		lastShiftTime = Time.time;
			drivetrain.ShiftUp();
			Shifted = 1;
	    }
	    if (Controls.ShiftDownOutput == 1 && Shifted == 0 ){
	    lastShiftTime = Time.time;
			drivetrain.ShiftDown();
			Shifted = 1;
	    }
	    
	    
	   
		



		foreach (Wheel wheel in wheels) {
			wheel.brake = brake;
			wheel.handbrake = handbrake;
			wheel.steering = steering;
		}
		

	}
}
