using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class StartLevel : MonoBehaviour {

	public Text LevelText;
	public float RaceTimer;
	public int Position;
	private GameObject SelectedCar;
	private bool AIReleased;
	private bool RaceOver;

	/// <summary>
	/// Hands the car carried over from PrepCar to this race: control and controls canvas back on,
	/// the saved control type and gearbox applied, and every camera of the scene pointed at it.
	/// Runs in Awake so the cameras already have their car in Start.
	/// </summary>
	void Awake () {
		SelectedCar = GameObject.Find("SelectedCar");
		if (!SelectedCar)
			return;

		RCCCarControllerV2 controls = SelectedCar.GetComponent<RCCCarControllerV2>();
		controls.canControl = true;
		GameObject canvas = GameObject.Find("RCCCanvas");
		if (canvas)
			canvas.GetComponent<Canvas>().enabled = true;

		// Same flags as SettingsScript.SetControls; "Button" clears both.
		if (PlayerPrefs.HasKey("ControlType")) {
			controls.steeringWheelControl = PlayerPrefs.GetString("ControlType") == "Wheel";
			controls.useAccelerometerForSteer = PlayerPrefs.GetString("ControlType") == "Motion";
		}
		if (PlayerPrefs.HasKey("AutomaticGears"))
			SelectedCar.GetComponent<Drivetrain>().automatic = PlayerPrefs.GetInt("AutomaticGears") == 1;

		// The car starts the race at rest where PrepCar placed it: upright, facing the way it left the
		// garage, wheels still and in first gear, whatever the last race left.
		Rigidbody rigid = SelectedCar.GetComponent<Rigidbody>();
		rigid.velocity = Vector3.zero;
		rigid.angularVelocity = Vector3.zero;
		SelectedCar.transform.rotation = Quaternion.identity;
		foreach (Wheel wheel in SelectedCar.GetComponent<CarController>().wheels)
			wheel.angularVelocity = 0;
		SelectedCar.GetComponent<Drivetrain>().gear = 2;

		foreach (RCCCarCamera cam in FindObjectsOfType<RCCCarCamera>()) {
			cam.playerCar = SelectedCar.transform;
			cam.playerRigid = rigid;
			cam.playerCarScript = controls;
		}
		foreach (TopCamera cam in FindObjectsOfType<TopCamera>())
			cam.player = SelectedCar;
		foreach (RCCCameraOrbit cam in FindObjectsOfType<RCCCameraOrbit>())
			cam.target = SelectedCar.transform;
		foreach (RCCChildFixedCam cam in FindObjectsOfType<RCCChildFixedCam>())
			cam.player = SelectedCar.transform;
	}

	void Update () {
		// AICarsSetup spawns the AI cars held in its Start; they go with the first frame of the
		// race. The drag strip's DragTiming holds and releases its own AI car.
		if (!AIReleased) {
			AIReleased = true;
			if (!FindObjectOfType<DragTiming>()) {
				foreach (GameObject ai in GameObject.FindGameObjectsWithTag("AI"))
					ai.GetComponent<SAICSmartAICar>().canControl = true;
			}
		}
		if (!RaceOver)
			RaceTimer += Time.deltaTime;
	}

	/// <summary>
	/// Ends the race once: later calls (DragTiming calls it every frame after a red light) do
	/// nothing. Shows the place when one was set, else the time, and counts the race for the ads.
	/// </summary>
	public void GameOver () {
		if (RaceOver)
			return;
		RaceOver = true;
		if (SelectedCar)
			SelectedCar.GetComponent<RCCCarControllerV2>().canControl = false;
		if (Position > 0)
			LevelText.text = "Position: " + Position;
		else
			LevelText.text = "Time: " + RaceTimer.ToString("0.00");
		PlayerPrefs.SetInt("acount", PlayerPrefs.GetInt("acount", 0) + 1);
		StartCoroutine(BackToPrepCar());
	}

	IEnumerator BackToPrepCar () {
		yield return new WaitForSeconds(3);
		SceneManager.LoadScene("PrepCar");
	}
}
