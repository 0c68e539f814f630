using UnityEngine;

public class Wheel : MonoBehaviour {

	public GameObject model;
	// Lengths in metres: Drivetrain's gear speed formula with a radius in metres gives km/h.
	public float radius = 0.34f;
	public float suspensionTravel = 0.2f;
	public float suspensionRate = 35000f;//N/m
	public float damping = 3000f;//N per m/s
	public float inertia = 1.2f;//kgm^2
	public float grip = 1.0f;
	public float brakeFrictionTorque = 1500f;//Nm
	public float handbrakeFrictionTorque = 0f;//Nm
	public float frictionTorque = 10f;//Nm
	public float maxSteeringAngle = 0f;
	public float highspeedsteerAngle = 0f;
	public float highspeedsteerAngleAtSpeed = 100f;//km/h
	public float Offset;

	[HideInInspector] public float suspensionForceInput;
	[HideInInspector] public float brake;
	[HideInInspector] public float handbrake;
	[HideInInspector] public float steering;
	[HideInInspector] public float driveTorque;
	[HideInInspector] public float driveFrictionTorque;
	[HideInInspector] public float drivetrainInertia;
	[HideInInspector] public float angularVelocity;
	[HideInInspector] public float slipRatio;
	[HideInInspector] public float slipAngle;
	[HideInInspector] public float slipVelo;
	[HideInInspector] public float compression;
	[HideInInspector] public string GroundType = "";

	Rigidbody body;
	Collider ground;
	Quaternion modelRotation = Quaternion.identity;
	float rotation;

	// Saturating tyre curve: rises to 1 at the peak slip, then falls off slowly to 0.8 when sliding.
	float Friction(float slip, float peak)
	{
		float x = Mathf.Abs(slip) / peak;
		float f = x < 1 ? x * (2 - x) : Mathf.Max(0.8f, 1.05f - 0.05f * x);
		return Mathf.Sign(slip) * f;
	}

	void Start () {
		body = GetComponentInParent<Rigidbody>();
		if (model)
			modelRotation = Quaternion.Inverse(transform.rotation) * model.transform.rotation;
	}

	void FixedUpdate () {
		float dt = Time.deltaTime;
		Transform car = body.transform;
		Vector3 up = car.up;
		// Offset pushes the wheel outward from the car's centre line.
		Vector3 top = transform.position + car.right * Offset * Mathf.Sign(car.InverseTransformPoint(transform.position).x);

		float speedFactor = Mathf.Clamp01(body.velocity.magnitude * 3.6f / highspeedsteerAngleAtSpeed);
		float steerAngle = steering * Mathf.Lerp(maxSteeringAngle, highspeedsteerAngle, speedFactor);
		Quaternion steer = car.rotation * Quaternion.Euler(0, steerAngle, 0);
		Vector3 forward = steer * Vector3.forward;
		Vector3 right = steer * Vector3.right;

		float totalInertia = inertia + drivetrainInertia;
		angularVelocity += driveTorque / totalInertia * dt;

		// The ray looks past the car's own colliders for the ground below.
		float reach = suspensionTravel + radius;
		float skipped = 0;
		RaycastHit hit;
		bool onGround = Physics.Raycast(top, -up, out hit, reach);
		while (onGround && hit.collider.attachedRigidbody == body) {
			skipped += hit.distance + 0.01f;
			onGround = Physics.Raycast(top - up * skipped, -up, out hit, reach - skipped);
		}

		if (onGround) {
			ground = hit.collider;
			float newCompression = reach - hit.distance - skipped;
			float load = newCompression * suspensionRate + (newCompression - compression) / dt * damping + suspensionForceInput;
			// Past the full travel a bump stop ten times as stiff takes over.
			if (newCompression > suspensionTravel)
				load += (newCompression - suspensionTravel) * suspensionRate * 10;
			load = Mathf.Max(load, 0);
			compression = newCompression;

			Vector3 velocity = body.GetPointVelocity(hit.point);
			float forwardVelo = Vector3.Dot(velocity, forward);
			float sideVelo = Vector3.Dot(velocity, right);
			float wheelSlip = angularVelocity * radius - forwardVelo;
			// Below 3 m/s the slip is taken against 3 m/s, so standing still gives no wild ratios.
			slipRatio = wheelSlip / Mathf.Max(Mathf.Abs(forwardVelo), 3f);
			slipAngle = Mathf.Atan2(sideVelo, Mathf.Abs(forwardVelo));
			slipVelo = Mathf.Sqrt(wheelSlip * wheelSlip + sideVelo * sideVelo);

			float maxForce = load * grip;
			float carriedMass = load / 9.81f;
			float longForce = maxForce * Friction(slipRatio, 0.1f);
			float sideForce = -maxForce * Friction(slipAngle, 0.15f);
			// No more force than stops the slip within this step, so the car comes to rest.
			float stopLong = Mathf.Abs(wheelSlip) / (dt * (radius * radius / totalInertia + 1 / Mathf.Max(carriedMass, 1)));
			float stopSide = 0.5f * Mathf.Abs(sideVelo) * carriedMass / dt;
			longForce = Mathf.Clamp(longForce, -stopLong, stopLong);
			sideForce = Mathf.Clamp(sideForce, -stopSide, stopSide);
			float total = Mathf.Sqrt(longForce * longForce + sideForce * sideForce);
			if (total > maxForce) {
				longForce *= maxForce / total;
				sideForce *= maxForce / total;
			}

			body.AddForceAtPosition(up * load + forward * longForce + right * sideForce, hit.point);
			angularVelocity -= longForce * radius / totalInertia * dt;
		}
		else {
			ground = null;
			compression = 0;
			slipRatio = 0;
			slipAngle = 0;
			slipVelo = 0;
		}

		// Brakes and friction slow the wheel down to a stop but never turn it backwards.
		float friction = brake * brakeFrictionTorque + handbrake * handbrakeFrictionTorque + frictionTorque + driveFrictionTorque;
		float slow = friction / totalInertia * dt;
		if (Mathf.Abs(angularVelocity) <= slow)
			angularVelocity = 0;
		else
			angularVelocity -= Mathf.Sign(angularVelocity) * slow;

		rotation = Mathf.Repeat(rotation + angularVelocity * dt * Mathf.Rad2Deg, 360);
		if (model) {
			model.transform.position = top - up * (suspensionTravel - Mathf.Clamp(compression, 0, suspensionTravel));
			model.transform.rotation = transform.rotation * Quaternion.Euler(rotation, steerAngle, 0) * modelRotation;
		}
	}

	public void GroundMaterial () {
		GroundType = ground ? ground.name : "";
	}
}
