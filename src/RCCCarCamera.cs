/*
 * Chase camera for a player car. Start caches the car's Rigidbody and controller and this Camera,
 * and renders each probe tagged MyReflection once. Update widens the field of view with speed.
 * LateUpdate follows the car's yaw and height with damping, turns around when the car reverses
 * quickly, aims at a point heightOffset above the car and rolls the view by device tilt.
 */
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
    public Rigidbody playerRigid;
    public RCCCarControllerV2 playerCarScript;
    private Camera cam;
    public float distance = 10f;
    public float height = 1f;
    public float heightOffset = 0.75f;
    public float heightDamping = 2f;
    public float rotationDamping = 3f;
    public float minimumFOV = 50f;
    public float maximumFOV = 70f;
    public float maximumTilt = 15f;
    private float defaultHeight;
    private float tiltAngle;
    private float hortilt;
    private float hortiltVel;

    private void Start()
    {
        if (this.playerCar)
        {
            this.playerRigid = this.playerCar.GetComponent<Rigidbody>();
            this.cam = base.GetComponent<Camera>();
            this.playerCarScript = this.playerCar.gameObject.GetComponent<RCCCarControllerV2>();
            GameObject[] probes = GameObject.FindGameObjectsWithTag("MyReflection");
            for (int i = 0; i < probes.Length; i++)
            {
                probes[i].GetComponent<ReflectionProbe>().RenderProbe();
            }
        }
    }

    private void Update()
    {
        if (this.playerCar)
        {
            // Picks up a different Rigidbody if the car's component has changed since the last
            // frame.
            if (this.playerRigid != this.playerCar.GetComponent<Rigidbody>())
            {
                this.playerRigid = this.playerCar.GetComponent<Rigidbody>();
            }
            this.tiltAngle = Mathf.Lerp(this.tiltAngle, Mathf.Clamp(this.playerCar.InverseTransformDirection(this.playerRigid.velocity).x * 2f, -35f, 35f), Time.deltaTime * 2f);
            if (!this.cam)
            {
                this.cam = base.GetComponent<Camera>();
            }
            // With the defaults, 25 m/s gives t = 75 / 150 = 0.5, so FOV 60. Lerp clamps t, so FOV
            // stays at 70 from 50 m/s upward.
            this.cam.fieldOfView = Mathf.Lerp(this.minimumFOV, this.maximumFOV, (this.playerRigid.velocity.magnitude * 3f) / 150f);
        }
    }

    private void LateUpdate()
    {
        if (this.playerCar && this.playerRigid)
        {
            // Local forward velocity times 3, so the -10 check below trips at about -3.3 m/s.
            float forwardSpeed = this.playerRigid.transform.InverseTransformDirection(this.playerRigid.velocity).z * 3f;
            float wantedRotationAngle = this.playerCar.eulerAngles.y;
            float wantedHeight = this.playerCar.position.y + this.height;
            float currentRotationAngle = base.transform.eulerAngles.y;
            float currentHeight = base.transform.position.y;
            // Reversing fast with negative motor input turns the wanted yaw by 180 degrees. The
            // camera then moves to the car's front side, which stays behind the direction of
            // travel.
            if (forwardSpeed < -10f && this.playerCarScript.motorInput < 0f)
            {
                wantedRotationAngle = this.playerCar.eulerAngles.y + 180f;
            }
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, this.rotationDamping * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, this.heightDamping * Time.deltaTime);
            Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
            base.transform.position = this.playerCar.position;
            base.transform.position -= (currentRotation * Vector3.forward) * this.distance;
            base.transform.position = new Vector3(base.transform.position.x, currentHeight + this.defaultHeight, base.transform.position.z);
            base.transform.LookAt(new Vector3(this.playerCar.position.x, this.playerCar.position.y + this.heightOffset, this.playerCar.position.z));
            // Skipped when time is paused, so the SmoothDamp below never runs with a zero frame
            // time.
            if (Time.deltaTime != 0f)
            {
                float tilt = -Input.acceleration.x;
                float tiltSign = Mathf.Sign(tilt);
                // Blends the squared and linear tilt and keeps the sign. For example, 0.5 gives
                // Lerp(0.25, 0.5, 0.6) = 0.4.
                tilt = Mathf.Lerp(tilt * tilt, Mathf.Abs(tilt), 0.6f) * tiltSign;
                this.hortilt = Mathf.SmoothDamp(this.hortilt, tilt, ref this.hortiltVel, 0.2f);
                // Rolls the camera by 75 degrees per unit of smoothed tilt, so a steady 0.4 gives
                // 30 degrees.
                base.transform.rotation = base.transform.rotation * Quaternion.Euler(0f, 0f, this.hortilt * 75f);
            }
        }
    }
}
