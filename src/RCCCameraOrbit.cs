/*
 * Orbits the camera around a target by mouse: Start seeds yaw and pitch from the current rotation,
 * then each LateUpdate adds mouse movement, clamps pitch and places the camera behind the target
 * along that rotation.
 */
using UnityEngine;

public class RCCCameraOrbit : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    public float xSpeed = 250f;
    public float ySpeed = 120f;
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;
    private float x;
    private float y;

    private void Start()
    {
        Vector3 eulerAngles = base.transform.eulerAngles;
        this.x = eulerAngles.y;
        this.y = eulerAngles.x;
        if (base.GetComponent<Rigidbody>())
        {
            base.GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    private void LateUpdate()
    {
        if (this.target)
        {
            // Mouse deltas are scaled by a fixed 0.02 factor, not by frame time, and moving the
            // mouse up lowers pitch.
            this.x += Input.GetAxis("Mouse X") * this.xSpeed * 0.02f;
            this.y -= Input.GetAxis("Mouse Y") * this.ySpeed * 0.02f;
            this.y = ClampAngle(this.y, this.yMinLimit, this.yMaxLimit);
            Quaternion rotation = Quaternion.Euler(this.y, this.x, 0f);
            // With distance 10 and zero rotation, the camera sits at the target plus (0, 0.5,
            // -10).
            Vector3 position = (rotation * new Vector3(0f, 0.5f, -this.distance)) + this.target.position;
            base.transform.rotation = rotation;
            base.transform.position = position;
        }
    }

    /// <summary>
    /// Wraps the angle only once past ±360 before clamping, so -370 becomes -10.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
        {
            angle += 360f;
        }
        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }
}
