/*
 * Simulates an engine and gearbox on every physics step and pushes torque into the powered wheels.
 * FixedUpdate builds the overall ratio from the current gear and gets engine torque from rpm
 * through CalcEngineTorque. In a zero-ratio gear the engine spins as a free flywheel; otherwise
 * drive torque, inertia and friction are split evenly across poweredWheels, and engine speed is
 * read back from their average angular velocity. It then floors rpm, updates the drift state and
 * runs the automatic shifter. The shifter changes gear through the ChangingGear coroutine after a
 * delay.
 */
using UnityEngine;
using System.Collections;

public class Drivetrain : MonoBehaviour {
	public Wheel[] poweredWheels;

	public float finalDriveRatio = 3.23f;
	public float finalDriveMultiplier = 1f;
	public float[] gearRatios;
	public float[] gearSpeeds;

	public float minRPM = 800f;
	public float maxRPM = 6400f;
	public float maxTorque = 664f;//Nm
	public float torqueRPM = 4000f;//rpm
	public float maxPower = 317000f;
	public float powerRPM = 5000f;//rpm
	public float engineInertia = 0.3f;//kgm^2
	public float engineBaseFriction = 25;//Nm
	public float engineRPMFriction = 0.02f;//Nm/rpm

	public float differentialLockCoefficient = 0;

	public Vector3 engineOrientation = Vector3.forward;
	public bool automatic = true;
	public float InShiftTime = 0.3f;
	public int gear = 2;
	public bool changingGear = false;

	public float throttle = 0;
	public float throttleInput;
	public float brakeInput;

	public float rpm;
	public float speed;
	public float WheelSpeed;
	public float slipRatio;
	public bool isDrifting;

	float engineAngularVelo;
	Rigidbody rigid;

	void CalculateGearSpeeds()
	{
		gearSpeeds = new float[gearRatios.Length];
		for (int i = 0; i < gearRatios.Length; i++) {
			// Each entry scales maxRPM through that gear's ratio, the final drive and the wheel
			// circumference. ShiftGears uses it as the upshift threshold for the gear.
			gearSpeeds[i] = (maxRPM / gearRatios[i] / finalDriveRatio) * (poweredWheels[0].radius * 2.54f * 2f * Mathf.PI) / 10000 * 60 * 3.8f; 
		}
		// Index 1 is forced to 0 whatever its ratio, which needs at least two gear ratios.
		gearSpeeds [1] = 0;
	}

	float Sqr(float x)
	{
		return x*x;
	}

	/// <summary>
	/// Below torqueRPM the curve is an inverted parabola rising to maxTorque. For example, 2000 rpm
	/// with torqueRPM 4000 gives (0.5-1)^2 = 0.25, so 0.75 × 664 ≈ 498 Nm.
	/// </summary>
	float CalcEngineTorque()
	{
		float torqueScale = 1;

		float torque;

		if(rpm < torqueRPM)
			torque = torqueScale * maxTorque * (-Sqr((rpm/torqueRPM)-1)+1);
		else
		{
			float p = maxPower / (powerRPM * 2 * Mathf.PI / 60);
			// Coefficient a makes the parabola pass through maxTorque at torqueRPM and through p
			// at powerRPM, since the denominator equals -(powerRPM-torqueRPM)^2. With the
			// defaults, p = 317000 / 523.6 ≈ 605 Nm.
			float a = (maxTorque-p) / (2*torqueRPM*powerRPM - Sqr(powerRPM) - Sqr(torqueRPM));
			float t = torqueScale * a * Sqr(rpm-torqueRPM) + maxTorque;
			torque = (t > 0) ? t : 0;
		}

		if(rpm > maxRPM)
		{
			// Each rpm above maxRPM removes 6% of torque, so torque reaches zero about 17 rpm past
			// the limit.
			torque *= (1 - ((rpm-maxRPM) * 0.06f));
			if(torque < 0)
				torque = 0;
		}

		if(rpm < 0)
			torque = 0;

		return torque;
	}

	void Start () {
		rigid = GetComponent<Rigidbody>();
		CalculateGearSpeeds();
	}

	void FixedUpdate () {
		float ratio = gearRatios[gear] * finalDriveRatio * finalDriveMultiplier;

		float eInertia = engineInertia * Sqr(ratio);
		float frictionTorque = engineBaseFriction + rpm * engineRPMFriction;
		// Friction is added to the curve torque here and subtracted separately, by the flywheel
		// step or through driveFrictionTorque on the wheels.
		float engineTorque = (CalcEngineTorque() + Mathf.Abs(frictionTorque)) * throttle;
		speed = rigid.velocity.magnitude * 3.6f;
		slipRatio = 0;
		// With a zero ratio the engine is uncoupled: its speed integrates net torque over the
		// step, and the reaction torque is applied to the body.
		if(ratio == 0)
		{
			//Flywheel
			float vel = (engineTorque - frictionTorque) / engineInertia;
			engineAngularVelo += vel * Time.deltaTime;

			rigid.AddTorque(-engineOrientation * engineTorque);
		}
		else
		{
			float wheelShare = 1f / poweredWheels.Length;

			float avgWheelVelo = 0; //avg power wheel angular velocity
			for(int i=0; i<poweredWheels.Length; i++)
				avgWheelVelo += poweredWheels[i].angularVelocity * wheelShare;

			for(int i=0; i<poweredWheels.Length; i++)
			{
				// This pulls each wheel toward the average wheel speed, scaled by
				// differentialLockCoefficient; a value of 0 turns it off.
				float diffTorque = ((avgWheelVelo - poweredWheels[i].angularVelocity) * differentialLockCoefficient);

				poweredWheels[i].drivetrainInertia = eInertia * wheelShare;
				poweredWheels[i].driveFrictionTorque = frictionTorque * Mathf.Abs (ratio) * wheelShare;
				poweredWheels[i].driveTorque = Mathf.Clamp(engineTorque * ratio * wheelShare + diffTorque, -1000000, 10000000);
				slipRatio += poweredWheels[i].slipRatio * wheelShare;
			}
			// In gear, engine speed follows the wheels instead of being integrated.
			engineAngularVelo = avgWheelVelo * ratio;
		}
		//Can be used for some gauges or anything
		slipRatio *= Mathf.Sign(ratio);
		// 9.549296 is 60/(2π), which converts rad/s to rpm.
		rpm = engineAngularVelo * 9.549296f;
		float clampedRpm = minRPM;
		// Only in gear 2 the rpm floor rises with throttle; throttle 0.5 gives 800 + 2000 = 2800
		// rpm.
		if (gear == 2) {
			clampedRpm += throttle * 4000;
		}
		if(rpm < clampedRpm)
			rpm = clampedRpm;
		//End of my magic engine

        poweredWheels[0].GroundMaterial();
        // Needs at least two powered wheels; the second copies the ground type of the first.
        poweredWheels[1].GroundType = poweredWheels[0].GroundType;
        GetDriftState();
        ShiftGears();
	}

    public void GetDriftState()
    {
        // Only the first powered wheel is checked, and all three limits must be exceeded at once.
        if (speed > 10 && (Mathf.Abs(poweredWheels[0].slipAngle) > .3f) && poweredWheels[0].slipVelo > 2)
            isDrifting = true;
        else
            isDrifting = false;
    }

    public void ShiftGears()
    {
        //Gear shifting
        
        WheelSpeed = (rpm / gearRatios[gear] / finalDriveRatio) * (poweredWheels[0].radius * 2.54f * 2f * Mathf.PI) / 10000 * 60f * 3.9f; 

        if(automatic)
        {
            if(!changingGear && !isDrifting)
            {
                // Upshifts once speed is within 10 of the gear's gearSpeeds value. Downshifts stop
                // at gear 2.
                if (WheelSpeed > 10 && speed > (gearSpeeds[gear]-10) && gear < gearRatios.Length-1)
                    StartCoroutine("ChangingGear", gear+1);
                else if(rpm < 3000 && gear > 2)
                    ShiftDown();

            // At idle rpm with negative throttle input, gear 0 switches to 2 and any other gear to
            // 0, instantly and without the coroutine delay.
            if(throttleInput < 0 && rpm <= minRPM)
                gear = gear == 0 ? 2 : 0;
            }
            else {
                // Runs while shifting or drifting; ShiftDown itself refuses while changingGear is
                // set.
                if(rpm < 3000 && gear > 2)
                    ShiftDown();

            if(throttleInput < 0 && rpm <= minRPM)
                gear = gear == 0 ? 2 : 0;
            }
            
            
        }
    }

	/// <summary>
	/// changingGear is raised before the wait so other shifts are refused. The old ratio keeps
	/// driving until gear changes after the delay, and downshifts wait only 0.1 s.
	/// </summary>
	IEnumerator ChangingGear(int togear)
	{
		changingGear = true;
		float shifttime = InShiftTime;
		//wait shorter when shifting down
		if(togear < gear)
			shifttime = 0.1f;
		yield return new WaitForSeconds(shifttime);
		changingGear = false;
		gear = togear;
	}

	public void ShiftUp()
	{
		if(!changingGear && gear < gearRatios.Length-1)
			StartCoroutine("ChangingGear", gear+1);
	}

	public void ShiftDown()
	{
		if(!changingGear && gear > 0)
			StartCoroutine("ChangingGear", gear-1);
	}
}
