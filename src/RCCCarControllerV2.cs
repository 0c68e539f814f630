/*
 * Reads keyboard keys, mobile UI buttons, device tilt or a dragged on-screen steering wheel and
 * turns them into pedal, handbrake, gear-shift and steering outputs for a car whose Drivetrain,
 * CarController and SoundController are fetched from the same object in Start. Update runs the
 * pedal and shift readers first, combines accelerator and brake into motorInput, then takes
 * steering from the keyboard or, on mobile, from arrows, tilt or the wheel. The wheel angle is
 * shared state: SteeringWheelControlling changes it, MobileSteeringInputs converts it to
 * SteeringOutput and OnGUI draws the wheel texture rotated by it. Mobile button layouts come from
 * PlayerPrefs with built-in defaults, and dashboard needles plus an RCCDashboardInputs component
 * show drivetrain rpm, speed and gear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{

    public bool mobileController = false;
    public bool useAccelerometerForSteer = false;
    public bool steeringWheelControl = false;
    public bool dashBoard = false;

    public RCCUIController gasPedalUI;
    public RCCUIController brakePedalUI;
    public RCCUIController leftArrowUI;
    public RCCUIController rightArrowUI;
    public RCCUIController handbrakeUI;
    public RCCUIController boostUI;
    public RCCUIController ResetUI;
    public RCCUIController ShiftUpUI;
    public RCCUIController ShiftDownUI;

    [HideInInspector] public Transform SteeringWheel;

    /// <summary>
    /// Raw driver inputs; motorInput runs from -1 (brake only) through 0 (both or neither) to 1
    /// (gas only).
    /// </summary>
    [HideInInspector] public float motorInput;
    [HideInInspector] public float steerInput;
    [HideInInspector] public float brakeInput;

    /// <summary>
    /// Pedal, steering and shift outputs, each 0 or 1 except SteeringOutput, which spans -1..1.
    /// </summary>
    public float AcceleratorPedalOutput;
    [HideInInspector] public float BrakePedalOutput;
    [HideInInspector] public float SteeringOutput;
    [HideInInspector] public float HandBrakeOutput;
    [HideInInspector] public float ShiftUpOutput;
    [HideInInspector] public float ShiftDownOutput;

    public RCCDashboardInputs UIInputs;
    public RectTransform RPMNeedle;
    public RectTransform KMHNeedle;

    float RPMNeedleRotation;
    float KMHNeedleRotation;
    float smoothedNeedleRotation;

    [HideInInspector] public string CarClass = "A";
    /// <summary>
    /// Needle angle ranges in degrees that DashboardGUI interpolates between.
    /// </summary>
    [HideInInspector] public float minimumRPMNeedleAngle = 20f;
    [HideInInspector] public float maximumRPMNeedleAngle = 160f;
    [HideInInspector] public float minimumKMHNeedleAngle = -25f;
    [HideInInspector] public float maximumKMHNeedleAngle = 155f;

    public string Mode = "Drift";
    public bool canControl = true;

    public Texture2D steeringWheelTexture;
    float steeringWheelsteerAngle;
    public float gyroTiltMultiplier = 2f;
    [HideInInspector]
    float steeringWheelMaximumsteerAngle = 90f;
    [HideInInspector] public float steeringWheelGuiScale = 256f;
    [HideInInspector] public float steeringWheelXOffset = 30f;
    [HideInInspector] public float steeringWheelYOffset = 30f;
    [HideInInspector] public Vector2 steeringWheelPivotPos = Vector2.zero;
    [HideInInspector]
    float steeringWheelResetPosspeed = 2000f;

    bool steeringWheelIsTouching;
    Rect steeringWheelTextureRect;
    Vector2 steeringWheelWheelCenter;
    float steeringWheelOldAngle;
    /// <summary>
    /// Finger currently holding the wheel; -1 until a touch begins inside the wheel rectangle.
    /// </summary>
    int touchId = -1;
    Vector2 touchPos;

    /// <summary>
    /// Anchored positions for three layouts: Buttons (arrow steering), SteeringWheel and Motion
    /// (tilt steering).
    /// </summary>
    Vector3 UIPositionButtonsHandbrake;
    Vector3 UIPositionButtonsLeftArrow;
    Vector3 UIPositionButtonsRightArrow;
    Vector3 UIPositionButtonsGasPedal;
    Vector3 UIPositionButtonsBrakePedal;
    Vector3 UIPositionButtonsUpShift;
    Vector3 UIPositionButtonsDownShift;
    Vector3 UIPositionMotionHandbrake;
    Vector3 UIPositionMotionGasPedal;
    Vector3 UIPositionMotionBrakePedal;
    Vector3 UIPositionMotionUpShift;
    Vector3 UIPositionMotionDownShift;
    Vector3 UIPositionSteeringWheelHandbrake;
    Vector3 UIPositionSteeringWheelGasPedal;
    Vector3 UIPositionSteeringWheelBrakePedal;
    Vector3 UIPositionSteeringWheelUpShift;
    Vector3 UIPositionSteeringWheelDownShift;

    [HideInInspector] public float FrontWheelOffset = 0f;
    [HideInInspector] public float RearWheelOffset = 0f;
    [HideInInspector] public int PoppedTyres = 0;
    [HideInInspector] public int HitObject = 0;
    [HideInInspector] public int HitObjectMinor = 0;
    [HideInInspector] public Drivetrain drivetrain;
    [HideInInspector] public CarController controller;
    [HideInInspector] public Wheel[] wheels;
    [HideInInspector] public SoundController sounds;

    /// <summary>
    /// 1 while a reset is cooling down; CountDown sets it back to 0 after two seconds.
    /// </summary>
    int ResetTimer = 0;

    public Light BrakeLight1;
    public Light BrakeLight2;

    void Start()
    {

        controller = this.GetComponent<CarController>();
        drivetrain = this.GetComponent<Drivetrain>();
        wheels = controller.wheels;
        sounds = this.GetComponent<SoundController>();

        SteeringWheelInit();

        // Sets the global physics step to 50 Hz, which affects every rigidbody in the scene, not
        // just this car.
        Time.fixedDeltaTime = .02f;

        LoadUIPositions();

        // Each unassigned UI control gets a fallback instance so the per-frame readers can still
        // access its input field.
        if (!gasPedalUI) { gasPedalUI = new RCCUIController(); }
        if (!brakePedalUI) { brakePedalUI = new RCCUIController(); }
        if (!leftArrowUI) { leftArrowUI = new RCCUIController(); }
        if (!rightArrowUI) { rightArrowUI = new RCCUIController(); }
        if (!handbrakeUI) { handbrakeUI = new RCCUIController(); }
        if (!boostUI) { boostUI = new RCCUIController(); }
        if (!ResetUI) { ResetUI = new RCCUIController(); }
        if (!ShiftUpUI) { ShiftUpUI = new RCCUIController(); }
        if (!ShiftDownUI) { ShiftDownUI = new RCCUIController(); }

    }

    public void LoadUIPositions()
    {
        // Saved positions override these defaults once the player has stored them under the same
        // key name.
        UIPositionButtonsHandbrake = ReturnValidPosition("UIPositionButtonsHandbrake", new Vector2(473, 418));
        UIPositionButtonsLeftArrow = ReturnValidPosition("UIPositionButtonsLeftArrow", new Vector2(105, 84));
        UIPositionButtonsRightArrow = ReturnValidPosition("UIPositionButtonsRightArrow", new Vector2(319, 84));
        UIPositionButtonsGasPedal = ReturnValidPosition("UIPositionButtonsGasPedal", new Vector2(-121, 140));
        UIPositionButtonsBrakePedal = ReturnValidPosition("UIPositionButtonsBrakePedal", new Vector2(-311, 95));
        UIPositionButtonsUpShift = ReturnValidPosition("UIPositionButtonsUpShift", new Vector2(-490, 229));
        UIPositionButtonsDownShift = ReturnValidPosition("UIPositionButtonsDownShift", new Vector2(-490, 56));

        UIPositionSteeringWheelHandbrake = ReturnValidPosition("UIPositionSteeringWheelHandbrake", new Vector2(473, 418));
        UIPositionSteeringWheelGasPedal = ReturnValidPosition("UIPositionSteeringWheelGasPedal", new Vector2(-121, 140));
        UIPositionSteeringWheelBrakePedal = ReturnValidPosition("UIPositionSteeringWheelBrakePedal", new Vector2(-311, 95));
        UIPositionSteeringWheelUpShift = ReturnValidPosition("UIPositionSteeringWheelUpShift", new Vector2(-488, 229));
        UIPositionSteeringWheelDownShift = ReturnValidPosition("UIPositionSteeringWheelDownShift", new Vector2(-488, 56));

        UIPositionMotionHandbrake = ReturnValidPosition("UIPositionMotionHandbrake", new Vector2(473, 418));
        UIPositionMotionGasPedal = ReturnValidPosition("UIPositionMotionGasPedal", new Vector2(-121, 140));
        UIPositionMotionBrakePedal = ReturnValidPosition("UIPositionMotionBrakePedal", new Vector2(-716, 84));
        UIPositionMotionUpShift = ReturnValidPosition("UIPositionMotionUpShift", new Vector2(-230, 159));
        UIPositionMotionDownShift = ReturnValidPosition("UIPositionMotionDownShift", new Vector2(-230, 56));
    }

    /// <summary>
    /// Only the X key is checked; if it exists the Y key is read too, and GetFloat yields 0 for a
    /// missing Y. The Vector3 default loses its z when returned as a Vector2.
    /// </summary>
    Vector2 ReturnValidPosition(string UIName, Vector3 DefaultPos)
    {

        Vector2 pos = new Vector3(0f, 0f);

        if (PlayerPrefs.HasKey(UIName + "X"))
        { pos = GetUIPositions(UIName); }
        else
        { pos = DefaultPos; }
        return pos;

    }

    private Vector2 GetUIPositions(string UIName)
    {
        float numX = PlayerPrefs.GetFloat(UIName + 'X');
        float numY = PlayerPrefs.GetFloat(UIName + 'Y');
        return new Vector2(numX, numY);
    }

    public void SteeringWheelInit()
    {

        // Wheel size is a third of the screen width; at 1920x1080 that is 640 px, giving a rect at
        // y = -30 + (1080 - 640) = 410.
        steeringWheelGuiScale = Screen.width * 1f / 3f;

        steeringWheelIsTouching = false;

        // The rect uses GUI coordinates with the origin at top left, as GUI.DrawTexture and the
        // touch test in SteeringWheelControlling expect.
        steeringWheelTextureRect = new Rect(steeringWheelXOffset + steeringWheelGuiScale / Screen.width,
            -steeringWheelYOffset + (Screen.height - steeringWheelGuiScale), steeringWheelGuiScale, steeringWheelGuiScale);

        // The centre is flipped to bottom-left screen coordinates to match Touch.position; at
        // 1920x1080 it lands near (350, 350).
        steeringWheelWheelCenter = new Vector2(
            steeringWheelTextureRect.x + steeringWheelTextureRect.width * 0.5f,
            Screen.height - steeringWheelTextureRect.y - steeringWheelTextureRect.height * 0.5f
        );
        steeringWheelsteerAngle = 0f;

    }

    void OnCollisionEnter(Collision collision)
    {

        if (collision.contacts.Length > 0)
        {
            // A hard hit above 10 units/s plays a random crash clip and sets HitObject; contacts
            // on the parent's transform are ignored.
            if (collision.relativeVelocity.magnitude > 10f && sounds.crashClips.Length > 0)
            {
                if (collision.contacts[0].thisCollider.gameObject.transform != this.transform.parent)
                {
                    sounds.crashSound = sounds.CreateAudioSource("crashSound", 5f, 1f, sounds.crashClips[UnityEngine.Random.Range(0, sounds.crashClips.Length)], false, true, true);
                    HitObject = 1;
                }

            }
            else if (collision.relativeVelocity.magnitude > 2f && drivetrain.speed > 30f && sounds.crashClips.Length > 0 && collision.contacts[0].thisCollider.gameObject.transform != this.transform.parent)
            {
                sounds.crashSound = sounds.CreateAudioSource("crashSound", 5f, 1f, sounds.crashClips[UnityEngine.Random.Range(0, sounds.crashClips.Length)], false, true, true);
                HitObjectMinor = 1;
            }
        }
    }

    /// <summary>
    /// Called every frame in mobile mode; tilt steering wins over the wheel, and only the Buttons
    /// layout places the arrow controls.
    /// </summary>
    public void UpdateUIPositions()
    {

        if (useAccelerometerForSteer)
        {

            handbrakeUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionMotionHandbrake;
            brakePedalUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionMotionBrakePedal;
            gasPedalUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionMotionGasPedal;
            if (ShiftUpUI)
            { ShiftUpUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionMotionUpShift; }
            if (ShiftDownUI)
            { ShiftDownUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionMotionDownShift; }
        }
        else if (steeringWheelControl)
        {
            handbrakeUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionSteeringWheelHandbrake;
            brakePedalUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionSteeringWheelBrakePedal;
            gasPedalUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionSteeringWheelGasPedal;

            if (ShiftUpUI)
            { ShiftUpUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionSteeringWheelUpShift; }
            if (ShiftDownUI)
            { ShiftDownUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionSteeringWheelDownShift; }
        }
        else
        {
            handbrakeUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionButtonsHandbrake;
            brakePedalUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionButtonsBrakePedal;
            gasPedalUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionButtonsGasPedal;
            leftArrowUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionButtonsLeftArrow;
            rightArrowUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionButtonsRightArrow;

            if (ShiftUpUI)
            { ShiftUpUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionButtonsUpShift; }
            if (ShiftDownUI)
            { ShiftDownUI.gameObject.GetComponent<RectTransform>().anchoredPosition = UIPositionButtonsDownShift; }

        }

        // Shift buttons are hidden for automatic gearboxes and shown for manual ones on every
        // call.
        if (drivetrain.automatic)
        {
            if(ShiftUpUI)
            {ShiftUpUI.gameObject.SetActive(false);}
            if(ShiftDownUI)
            {ShiftDownUI.gameObject.SetActive(false);}
        }
        else
        {
            if(ShiftUpUI)
            { ShiftUpUI.gameObject.SetActive(true); }
            if (ShiftDownUI)
            { ShiftDownUI.gameObject.SetActive(true); }
        }

    }

    void Update()
    {

        if (canControl)
        {

            Accelerating();
            Braking();
            // Accelerating and Braking must run first so this frame's pedal values are combined;
            // with both pressed the result is 1 - 1 = 0.
            motorInput = AcceleratorPedalOutput - BrakePedalOutput;
            GearShifting();
            ResetCarPosition();

            if (mobileController)
            {
                UpdateUIPositions();
                // Runs before SteeringWheelControlling, so on the wheel path SteeringOutput
                // reflects the angle from the previous frame.
                MobileSteeringInputs();
                if (steeringWheelControl)
                {
                    SteeringWheelControlling();
                }
            }
            else
            {

                KeyboardControlling();

            }

        }

        if (dashBoard && canControl)
        { DashboardGUI(); }

    }

    void FixedUpdate()
    {

        // Update skips the pedal readers while control is off, so the pedals are zeroed here
        // instead of keeping their last values.
        if (!canControl)
        {

            BrakePedalOutput = 0f;
            AcceleratorPedalOutput = 0f;

        }

    }

    IEnumerator CountDown()
    {

        yield return new WaitForSeconds(2f);
        ResetTimer = 0;

    }

    public void Braking()
    {

        // Any UI value above 0.1 counts as fully pressed; outputs are binary, never partial.
        if (Input.GetButton("Jump") || handbrakeUI.input > 0.1f)
        {

            HandBrakeOutput = 1f;

        }
        else
        {

            HandBrakeOutput = 0f;

        }

        if (Input.GetAxis("Vertical") < 0f || brakePedalUI.input > .1f)
        {

            BrakePedalOutput = 1f;

        }
        else
        {

            BrakePedalOutput = 0f;

        }

        // Brake lights are driven only when both lights are assigned, and light only while braking
        // with drivetrain.gear above 1.
        if (BrakeLight1 && BrakeLight2)
        {
            if (drivetrain.gear > 1 && BrakePedalOutput == 1)
            {

                BrakeLight1.intensity = 3f;
                BrakeLight2.intensity = 3f;

            }
            else
            {

                BrakeLight1.intensity = 0f;
                BrakeLight2.intensity = 0f;

            }
        }


    }

    public void Accelerating()
    {

        if (Input.GetKey(KeyCode.UpArrow) || gasPedalUI.input > 0.1f)
        {

            AcceleratorPedalOutput = 1f;

        }
        else
        {

            AcceleratorPedalOutput = 0f;

        }

    }

    public void GearShifting()
    {

        // GetKeyDown is true for one frame per key press, while a held UI button keeps its output
        // at 1 every frame.
        if (Input.GetKeyDown(KeyCode.A) || ShiftUpUI.input > 0.1f)
        {

            ShiftUpOutput = 1f;

        }
        else if (Input.GetKeyDown(KeyCode.Z) || ShiftDownUI.input > 0.1f)
        {

            ShiftDownOutput = 1f;

        }
        else
        {

            ShiftUpOutput = 0f;
            ShiftDownOutput = 0f;

        }

    }

    public void MobileSteeringInputs()
    {

        if (useAccelerometerForSteer)
        {
            // Tilt is scaled, then clamped to -1..1 like the other steering inputs.
            steerInput = Mathf.Clamp(Input.acceleration.x * gyroTiltMultiplier, -1f, 1f);
            SteeringOutput = steerInput;
        }
        else if (!steeringWheelControl)
        {
            // Arrow buttons add up: right alone gives 1, left alone -1, both together 0.
            steerInput = rightArrowUI.input + -leftArrowUI.input;
            SteeringOutput = steerInput;
        }
        else
        {
            // Normalises and negates the wheel angle; a 45 degree angle with the 90 degree lock
            // gives -0.5.
            SteeringOutput = -steeringWheelsteerAngle / steeringWheelMaximumsteerAngle;
        }

    }

    public void SteeringWheelControlling()
    {

        if (steeringWheelIsTouching)
        {

            // Follows only the finger that grabbed the wheel; after it lifts, its last position is
            // still processed once this frame.
            foreach (var touch in Input.touches)
            {
                if (touch.fingerId == touchId)
                {
                    this.touchPos = touch.position;

                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        steeringWheelIsTouching = false;
                    }
                }
            }


            // Vector2.Angle is unsigned (0..180), so the side of the centre the finger is on
            // decides the sign of the change below.
            float newAngle = Vector2.Angle(Vector2.up, touchPos - steeringWheelWheelCenter);


            // Touches within 20 px of the centre are ignored, since the angle swings wildly there.
            if (Vector2.Distance(touchPos, steeringWheelWheelCenter) > 20f)
            {

                if (touchPos.x > steeringWheelWheelCenter.x)
                    steeringWheelsteerAngle -= (newAngle - steeringWheelOldAngle);

                else
                    steeringWheelsteerAngle += (newAngle - steeringWheelOldAngle);


            }
            if (steeringWheelsteerAngle > steeringWheelMaximumsteerAngle)
                steeringWheelsteerAngle = steeringWheelMaximumsteerAngle;

            else if (steeringWheelsteerAngle < -steeringWheelMaximumsteerAngle)
                steeringWheelsteerAngle = -steeringWheelMaximumsteerAngle;

            // Storing the angle makes the next frame's change relative, so the wheel turns by how
            // far the finger moved, not where it started.
            steeringWheelOldAngle = newAngle;

        }
        else
        {
            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    // Touch y is flipped to GUI coordinates before testing against the wheel
                    // rectangle.
                    if (steeringWheelTextureRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
                    {
                        steeringWheelIsTouching = true;
                        steeringWheelOldAngle = Vector2.Angle(Vector2.up, touch.position - steeringWheelWheelCenter);
                        touchId = touch.fingerId;
                    }
                }
            }

            // Spring-back: at 60 fps the step is about 33.3 degrees, so 90 goes to 56.7, then
            // 23.4, then snaps to 0.
            if (!Mathf.Approximately(0f, steeringWheelsteerAngle))
            {
                float zChange = steeringWheelResetPosspeed * Time.deltaTime;
                if (Mathf.Abs(zChange) > Mathf.Abs(steeringWheelsteerAngle))
                {
                    steeringWheelsteerAngle = 0f;
                    return;
                }
                else if (steeringWheelsteerAngle > 0f)
                    steeringWheelsteerAngle -= zChange;
                else
                    steeringWheelsteerAngle += zChange;

            }

        }
    }

    public void KeyboardControlling()
    {

        // SteeringOutput follows the Horizontal axis in -1..1 on both branches; steerInput is not
        // updated on this path.
        if (Mathf.Abs(Input.GetAxis("Horizontal")) > 0.05f)
        {

            SteeringOutput = Input.GetAxis("Horizontal");

        }
        else
        {

            SteeringOutput = Input.GetAxis("Horizontal");

        }

    }

    public void ResetCarPosition()
    {

        // Requires ResetUI.input to be exactly 1, and the timer blocks another reset until
        // CountDown clears it.
        if (ResetTimer == 0 && ResetUI.input == 1)
        {

            // Lifts the car 2 units and keeps only its heading, levelling out any pitch or roll.
            transform.position = new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z);
            transform.localRotation = Quaternion.Euler(new Vector3(0f, transform.eulerAngles.y, 0));
            ResetTimer = 1;
            StartCoroutine("CountDown");

        }

    }

    public void DashboardGUI()
    {

        // Logs and returns on every call while no RCCDashboardInputs is assigned, leaving needles
        // untouched.
        if (!UIInputs) { Debug.LogError("If you gonna use UI Dashboard, your Canvas Root must have ''RCCUIDashboardInputs.cs''. First be sure your Canvas Root has ''RCCUIDashboardInputs.cs'', then select your ''UI Inputs'' in script."); return; }

        UIInputs.RPM = drivetrain.rpm;
        UIInputs.KMH = drivetrain.speed;
        UIInputs.Gear = drivetrain.gear;

        // Example with minRPM 800, maxRPM 7000 and rpm 4000: (4000 - 533.3) / 7800 = 0.444, so
        // Lerp(20, 160, 0.444) gives about 82 degrees; Lerp clamps t to 0..1.
        RPMNeedleRotation = Mathf.Lerp(minimumRPMNeedleAngle, maximumRPMNeedleAngle, (drivetrain.rpm - drivetrain.minRPM / 1.5f) / (drivetrain.maxRPM + drivetrain.minRPM));
        // Speed is divided by the 180 degree span, so 90 gives t = 0.5 and an angle of 65; from
        // 180 upward the needle stays at 155.
        KMHNeedleRotation = Mathf.Lerp(minimumKMHNeedleAngle, maximumKMHNeedleAngle, drivetrain.speed / (maximumKMHNeedleAngle - minimumKMHNeedleAngle));

        // Eases the RPM needle toward its target; at dt 0.02 it covers 10% of the gap per frame,
        // while the speed needle jumps directly.
        smoothedNeedleRotation = Mathf.Lerp(smoothedNeedleRotation, RPMNeedleRotation, Time.deltaTime * 5f);

        // Angles are negated on z so a larger reading turns the needle clockwise.
        RPMNeedle.transform.eulerAngles = new Vector3(RPMNeedle.transform.eulerAngles.x, RPMNeedle.transform.eulerAngles.y, -smoothedNeedleRotation);
        KMHNeedle.transform.eulerAngles = new Vector3(KMHNeedle.transform.eulerAngles.x, KMHNeedle.transform.eulerAngles.y, -KMHNeedleRotation);

    }

    void OnGUI()
    {
        // GUI.matrix is cached because RotateAroundPivot changes it for all later GUI drawing
        // until restored.
        Matrix4x4 cached = GUI.matrix;

        if (canControl)
        {
            if (useAccelerometerForSteer && mobileController)
            {

                leftArrowUI.gameObject.SetActive(false);
                rightArrowUI.gameObject.SetActive(false);
                handbrakeUI.gameObject.SetActive(true);
                gasPedalUI.gameObject.SetActive(true);
                brakePedalUI.gameObject.SetActive(true);

                // Tilt steering forces the wheel mode off, so OnGUI won't draw the wheel and
                // Update won't run SteeringWheelControlling.
                steeringWheelControl = false;

            }
            else if (mobileController)
            {

                gasPedalUI.gameObject.SetActive(true);
                leftArrowUI.gameObject.SetActive(true);
                rightArrowUI.gameObject.SetActive(true);
                handbrakeUI.gameObject.SetActive(true);
                brakePedalUI.gameObject.SetActive(true);

            }

            if (steeringWheelControl && mobileController)
            {
                leftArrowUI.gameObject.SetActive(false);
                rightArrowUI.gameObject.SetActive(false);

                //Steering Dashboard
                GUIUtility.RotateAroundPivot(-steeringWheelsteerAngle, steeringWheelTextureRect.center + steeringWheelPivotPos);
                GUI.DrawTexture(steeringWheelTextureRect, steeringWheelTexture);

                GUI.matrix = cached;
            }

        }

        // The dashboard is shown while the player has control and hidden otherwise, every GUI
        // event.
        if (canControl)
        {
            if (UIInputs)
            {
                UIInputs.HideDash = false;
            }
        }
        else
        {
            if (UIInputs)
            {
                UIInputs.HideDash = true;
            }
        }

    }
}
