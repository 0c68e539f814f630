using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using GoogleMobileAds.Api;
#pragma warning disable 0618

public class Car_Selection_Inbuilt : MonoBehaviour {

	public GameObject[] CarList;
	public GameObject SelectedCar;
	public GameObject CarObject;
	private GameObject InGameData;
	private GameObject[] objects;
	private int SelectedCarIndex;
	public GameObject[] WheelList;
	public GameObject[] TyreList;
	public AvailableCars[] AvailableContent;
	private BannerView bannerView;
	private int AdsEnabled;
	public Button NextButton;
	public Button TuneCar;
	public Button Purchase;
	public Text Price;
	public Image Lock;
	public Cubemap MyCubeMap;
	public Button SaveButton;
	public GameObject ExitDialog;
	public GameObject ButtonPrefab;
	public Image LoadingButton;
	public BarChart PerformanceChart;
	public GameObject SplashScreen;
	private bool alreadyRanStartGooglePlay=false;
	public AudioSource MenuMusic;

	//Pricing
	private int ColorPrice = 1000;
	private int WheelPrice= 2000;
	private int TyresPrice= 1000;
	private int BodykitPrice = 1000;
	private int SuspensionPrice = 2000;

	private void Awake() {
	}
		
	void Start () {
		DigitalRuby.SoundManagerNamespace.SoundManagerExtensions.PlayLoopingMusicManaged(MenuMusic, 0.5f, 1f, true);
		SplashScreen.SetActive (true);
		
		//Check for rendering quality setting
		if (PlayerPrefs.HasKey ("Quality")) {
			QualitySettings.SetQualityLevel (PlayerPrefs.GetInt ("Quality"));
		}

		//Check for audio volume setting (global or master volume)
		if (PlayerPrefs.HasKey ("Volume")) {
			AudioListener.volume = PlayerPrefs.GetFloat ("Volume");
		}
		//Make sure the exit dialog is not visible
		ExitDialog.SetActive (false);

		//Make this game label current so it can be stored in save files
		MyGameData.control.SetCurrentLevel ("Car_Selection_Inbuilt");

		//Make sure cars are removed before adding new one
		objects = GameObject.FindGameObjectsWithTag("Player");
		// Every object tagged Player needs an RCCCarControllerV2, or this throws.
		foreach( GameObject obj in objects){
			obj.GetComponent<RCCCarControllerV2>().canControl = false;
			obj.SetActive(false);
		}

		SelectedCar = GameObject.Find ("SelectedCar");
		if (SelectedCar) {
			Destroy (SelectedCar);
		}

		//Instantiate car to allow user to choose
		//Now I'm using a copy of the prefab instead to allow setting default tunings
		CarObject.SetActive(true);
		// The template is made active only so the copy starts active; it is switched off again
		// right after.
		SelectedCar=Instantiate (CarObject);
		SelectedCar.name="SelectedCar";
		CarObject.SetActive(false);
		// SelectedCarIndex is still 0 here, so options saved for CarList[0] are applied to this
		// copy.
		HideSelectableParts ();

		//Create the AD if not withing trial, and purchased full version
		if (MyGameData.control.pmade != 1) {
			bannerView = new BannerView("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", AdSize.Banner, AdPosition.TopLeft);
			AdRequest request = new AdRequest.Builder().Build();
			bannerView.LoadAd(request);
			AdsEnabled=1;
		}

		RefreshCoinText ();

		CarUnlocked ();
		GameObject AdRemoverObject = GameObject.Find ("TuneCar");
		if (AdRemoverObject) {
			AdRemoverObject.SetActive (false);
		}
		if (Application.platform == RuntimePlatform.WindowsPlayer) {
			SaveButton.gameObject.SetActive (true);
		} else {
			SaveButton.gameObject.SetActive (false);
		}

		//Get the current car index and call next
		SelectedCarIndex = PlayerPrefs.GetInt ("CarIndex") - 1;
		// With no saved index GetInt gives 0, so the index becomes -1 and NextCar steps it to 0;
		// otherwise NextCar lands back on the saved car.
		NextCar ();

		// Services are used when the preference is missing or 1; any other stored value turns them
		// off.
		if (PlayerPrefs.HasKey ("UseGooglePlayServices")) {
			if (PlayerPrefs.GetInt ("UseGooglePlayServices") == 1) {
				// The handler is attached before connect so the result is not missed.
				GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
				GooglePlayConnection.instance.connect ();
			}
		} else {
			GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
			GooglePlayConnection.instance.connect ();
		}

		//HideSplashScreen.
		StartCoroutine ("HideSplashScreen");

	}

	void ActionConnectionResultReceived (GooglePlayConnectionResult result) {
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		if(result.IsSuccess) {
			Debug.Log("Connected!");
			GooglePlayManager.instance.LoadLeaderBoards ();
		} else {
			Debug.Log("Connection failed with code: " + result.code.ToString());
		}
	}

	public void RefreshCoinText() {
		//Refresh the coin display
		Text myCoins = GameObject.Find("Canvas/HeaderBar/CoinText").GetComponent<Text>();
		if (myCoins) {
			myCoins.text = (0+ MyGameData.control.coins).ToString();
		}
		Text myNotes = GameObject.Find ("Canvas/HeaderBar/NotesText").GetComponent<Text> ();
		if (myNotes) {
			myNotes.text = (0+ MyGameData.control.notes).ToString();
		}
	}

	void Update() {
		// On Android the back key arrives as Escape.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			ExitDialog.SetActive (true);
		}
	}

	private IEnumerator HideSplashScreen() {
		// WaitForSeconds uses scaled time, so a timeScale of 0 would keep the splash up.
		yield return new WaitForSeconds (1f);
		SplashScreen.SetActive (false);
	}

	public void QuitGame () {
		Application.Quit ();
	}

	public void DontQuitGame () {
		ExitDialog.SetActive (false);
	}
	//Change the color of the vehicle
	public void SetColor(string color) {
		// Expects at least six digits, read as three decimal pairs each divided by 10, e.g.
		// "100510" gives (1.0, 0.5, 1.0). Shorter or non-numeric strings throw.
		string cvstr = color.Substring (0, 2);
		float col_r = int.Parse (cvstr) / 10.0f;
		cvstr = color.Substring (2, 2);
		float col_g = int.Parse (cvstr) / 10.0f;
		cvstr = color.Substring (4, 2);
		float col_b = int.Parse (cvstr) / 10.0f;
		//Find only the main body and set colour
		GameObject defpart = GameObject.Find("SelectedCar/Chassis/MainBody/default");

		// sharedMaterials edits the material asset itself, so every renderer using a material with
		// "Ext1" in its name takes the new colour, not only this car.
		Material[] materials = defpart.GetComponent<Renderer>().sharedMaterials;
		
		foreach (Material mat in materials) 
		{ 
			if (mat.name.IndexOf("Ext1") >= 0)
			{
				mat.color = new Color (col_r, col_g, col_b);
			} 
		}


		//Find all the parts within parts that are active, and also change them if the are main body parts
		//This let's the user remove parts they don't want and still keep a consistent colour.

		GameObject parts = GameObject.Find("SelectedCar/Chassis/Parts");

		// Includes inactive parts so variants fitted later already carry the current colour.
		MeshRenderer[] objects2 = (parts.GetComponentsInChildren<MeshRenderer>(true));
		
		foreach (MeshRenderer object2 in objects2) 
		{ 
			
			var materials2 = object2.sharedMaterials;
			
			foreach (Material mat in materials2) 
			{ 
				if (mat.name.IndexOf("Ext1") >= 0)
				{
					mat.color = new Color (col_r, col_g, col_b);
				} 
			}
		}

		//Save the chosen colour
		//For the user to be able to save computers must block write access to save file. 
		MyGameData.control.Load();
		int flag=0;
		// Every CarColour entry for this car is updated; a new entry is appended only when none
		// exists. The reload before and the save after keep the change applied to the stored data.
		foreach (OptionList myPart in MyGameData.control.Options)
		{
			if (myPart.Category=="CarColour" && myPart.GameObjectName==CarList[SelectedCarIndex].gameObject.name) {
				myPart.Option1 = color;
				flag = 1;
			}
		}
		if (flag == 0) {
			OptionList temp = new OptionList ();
			temp.Category = "CarColour";
			temp.GameObjectName = CarList [SelectedCarIndex].gameObject.name;
			temp.Option1 = color;
			List<OptionList> tempListOfParts = MyGameData.control.Options.ToList();
			tempListOfParts.Add(temp);
			OptionList[] newListOfParts = tempListOfParts.ToArray();
			MyGameData.control.Options = newListOfParts;
		}
		MyGameData.control.Save();
	}

	//Unlock a colour swatch
	public void UnlockColour(string name) {
		MyGameData.control.Load ();
		if (ColorPrice <= MyGameData.control.coins) {
			//Search for colour part in list
			GameObject GColorPanel = GameObject.Find ("Canvas/TuneCar/ColourPanel");
			Transform[] ColorparentTransform = GColorPanel.GetComponentsInChildren<Transform> ();
			foreach (Transform trans in ColorparentTransform) {
				// Coins are taken once for each object named name + "Locked"; with no match
				// nothing is charged, but the data is still saved.
				if (trans.name == name + "Locked") {
					//Disables Locked image
					trans.gameObject.SetActive (false);
					//Add that color to save data
					OptionList temp = new OptionList ();
					temp.Category = "ColorSwatch";
					temp.GameObjectName = CarList [SelectedCarIndex].gameObject.name;
					temp.Option1 = name;
					List<OptionList> tempListOfParts = MyGameData.control.Options.ToList();
					tempListOfParts.Add(temp);
					OptionList[] newListOfParts = tempListOfParts.ToArray();
					MyGameData.control.Options = newListOfParts;
					//deduct the cost

					MyGameData.control.coins = MyGameData.control.coins - ColorPrice;
					RefreshCoinText();
				}
			}
		}
		MyGameData.control.Save();
	}

	//Unlock a wheel swatch
	public void UnlockWheel(string name) {
		MyGameData.control.Load ();
		if (WheelPrice <= MyGameData.control.coins) {
			//Search for wheel part in list
			GameObject GColorPanel = GameObject.Find ("Canvas/TuneCar/WheelsPanel");
			Transform[] ColorparentTransform = GColorPanel.GetComponentsInChildren<Transform> ();
			foreach (Transform trans in ColorparentTransform) {
				// Coins are taken once for each matching Locked object; with no match nothing is
				// charged.
				if (trans.name == name + "Locked") {
					//Disables Locked image
					trans.gameObject.SetActive (false);
					//Add that wheel to save data
					OptionList temp = new OptionList ();
					temp.Category = "WheelSwatch";
					temp.GameObjectName = CarList [SelectedCarIndex].gameObject.name;
					temp.Option1 = name;
					List<OptionList> tempListOfParts = MyGameData.control.Options.ToList();
					tempListOfParts.Add(temp);
					OptionList[] newListOfParts = tempListOfParts.ToArray();
					MyGameData.control.Options = newListOfParts;
					//deduct the cost

					MyGameData.control.coins = MyGameData.control.coins - WheelPrice;
					RefreshCoinText();
				}
			}
		}
		MyGameData.control.Save();
	}

	//Unlock a tyre swatch
	public void UnlockTyre(string name) {
		MyGameData.control.Load ();
		if (TyresPrice <= MyGameData.control.coins) {
			//Search for tyre part in list
			GameObject GColorPanel = GameObject.Find ("Canvas/TuneCar/TyresPanel");
			Transform[] ColorparentTransform = GColorPanel.GetComponentsInChildren<Transform> ();
			foreach (Transform trans in ColorparentTransform) {
				// Coins are taken once for each matching Locked object; with no match nothing is
				// charged.
				if (trans.name == name + "Locked") {
					//Disables Locked image
					trans.gameObject.SetActive (false);
					//Add that tyre to save data
					OptionList temp = new OptionList ();
					temp.Category = "TyreSwatch";
					temp.GameObjectName = CarList [SelectedCarIndex].gameObject.name;
					temp.Option1 = name;
					List<OptionList> tempListOfParts = MyGameData.control.Options.ToList();
					tempListOfParts.Add(temp);
					OptionList[] newListOfParts = tempListOfParts.ToArray();
					MyGameData.control.Options = newListOfParts;
					//deduct the cost

					MyGameData.control.coins = MyGameData.control.coins - TyresPrice;
					RefreshCoinText();
				}
			}
		}
		MyGameData.control.Save();
	}

	//Unlock Suspension
	public void UnlockSuspension() {
		//Disables purchase button
		MyGameData.control.Load ();
		if(SuspensionPrice <= MyGameData.control.coins) {
			GameObject GButton = GameObject.Find ("Canvas/TuneCar/SuspensionPanel/PurchaseSuspension");
			GameObject GPanel = GameObject.Find ("Canvas/TuneCar/SuspensionPanel");
			Slider[] GSliders = GPanel.GetComponentsInChildren<Slider> (true);
			GButton.SetActive (false);
			//Enables sliders
			foreach (Slider slider in GSliders) {
				slider.interactable = true;
			}
				OptionList temp = new OptionList ();
				temp.Category = "SuspensionUnlock";
				temp.GameObjectName = CarList [SelectedCarIndex].gameObject.name;
				temp.Option1 = "Unlock";
				List<OptionList> tempListOfParts = MyGameData.control.Options.ToList();
				tempListOfParts.Add(temp);
				OptionList[] newListOfParts = tempListOfParts.ToArray();
				MyGameData.control.Options = newListOfParts;
			
				//deduct the cost
				MyGameData.control.coins = MyGameData.control.coins - SuspensionPrice;
				RefreshCoinText();
			
		}
		MyGameData.control.Save();
	}

	public void ChangeWheels(string wheelname){
		//LOAD CAR IN
		//SHOW IF IN TARGET
		int flag=0;
		foreach (GameObject part in WheelList) 
		{
			// Every WheelList entry with this name is applied, so a later duplicate wins, and
			// settings are saved only when a name matched. The car must have all four wheel paths
			// or Find returns null and this throws.
			if (wheelname == part.name) {
				GameObject wheelOne = SelectedCar.transform.Find ("WheelTransforms/Wheel_FL/Wheel_FL_Model/Wheel1/default").gameObject;
				GameObject wheelTwo = SelectedCar.transform.Find ("WheelTransforms/Wheel_FR/Wheel_FR_Model/Wheel1/default").gameObject;
				GameObject wheelThree = SelectedCar.transform.Find ("WheelTransforms/Wheel_RL/Wheel_RL_Model/Wheel1/default").gameObject;
				GameObject wheelFour = SelectedCar.transform.Find ("WheelTransforms/Wheel_RR/Wheel_RR_Model/Wheel1/default").gameObject;
				MeshFilter modelMesh = part.GetComponentInChildren<MeshFilter>();

				MeshFilter DefaultMesh = wheelOne.GetComponent<MeshFilter> ();
				DefaultMesh.sharedMesh = modelMesh.sharedMesh;
				DefaultMesh = wheelTwo.GetComponent<MeshFilter> ();
				DefaultMesh.sharedMesh = modelMesh.sharedMesh;
				DefaultMesh = wheelThree.GetComponent<MeshFilter> ();
				DefaultMesh.sharedMesh = modelMesh.sharedMesh;
				DefaultMesh = wheelFour.GetComponent<MeshFilter> ();
				DefaultMesh.sharedMesh = modelMesh.sharedMesh;

				flag = 1;
			} 
		}
		if (flag == 1) {
			MyGameData.control.Load();
			int flag1=0;
			foreach (OptionList myPart in MyGameData.control.Options)
			{
				if (myPart.Category=="WheelType" && myPart.GameObjectName==CarList[SelectedCarIndex].gameObject.name) {
					myPart.Option1 = wheelname;
					flag1 = 1;
				}
			}
			if (flag1 == 0) {
				OptionList temp = new OptionList ();
				temp.Category = "WheelType";
				temp.GameObjectName = CarList [SelectedCarIndex].gameObject.name;
				temp.Option1 = wheelname;
				List<OptionList> tempListOfParts = MyGameData.control.Options.ToList();
				tempListOfParts.Add(temp);
				OptionList[] newListOfParts = tempListOfParts.ToArray();
				MyGameData.control.Options = newListOfParts;
			}
			MyGameData.control.Save();
		}
	}

	public void ChangeTyres(string tyrename){
		//LOAD CAR IN
		//SHOW IF IN TARGET
		int flag=0;
		foreach (GameObject part in TyreList) 
		{

			// As with wheels, a later duplicate name wins and nothing is saved without a match;
			// all four tyre paths must exist.
			if (tyrename == part.name) {
				GameObject wheelOne = SelectedCar.transform.Find ("WheelTransforms/Wheel_FL/Wheel_FL_Model/Tyre/default").gameObject;
				GameObject wheelTwo = SelectedCar.transform.Find ("WheelTransforms/Wheel_FR/Wheel_FR_Model/Tyre/default").gameObject;
				GameObject wheelThree = SelectedCar.transform.Find ("WheelTransforms/Wheel_RL/Wheel_RL_Model/Tyre/default").gameObject;
				GameObject wheelFour = SelectedCar.transform.Find ("WheelTransforms/Wheel_RR/Wheel_RR_Model/Tyre/default").gameObject;
				Renderer modelMesh = part.GetComponentInChildren<Renderer>();


				Renderer DefaultMesh = wheelOne.GetComponent<Renderer> ();
				DefaultMesh.material = modelMesh.material;
				DefaultMesh = wheelTwo.GetComponent<Renderer> ();
				DefaultMesh.material = modelMesh.material;
				DefaultMesh = wheelThree.GetComponent<Renderer>();
				DefaultMesh.material = modelMesh.material;
				DefaultMesh = wheelFour.GetComponent<Renderer>();
				DefaultMesh.material = modelMesh.material;

				flag = 1;
			} 
		}
		if (flag == 1) {
			MyGameData.control.Load();
			int flag1=0;
			foreach (OptionList myPart in MyGameData.control.Options)
			{
				if (myPart.Category=="TyreType" && myPart.GameObjectName==CarList[SelectedCarIndex].gameObject.name) {
					myPart.Option1 = tyrename;
					flag1 = 1;
				}
			}
			if (flag1 == 0) {
				OptionList temp = new OptionList ();
				temp.Category = "TyreType";
				temp.GameObjectName = CarList [SelectedCarIndex].gameObject.name;
				temp.Option1 = tyrename;
				List<OptionList> tempListOfParts = MyGameData.control.Options.ToList();
				tempListOfParts.Add(temp);
				OptionList[] newListOfParts = tempListOfParts.ToArray();
				MyGameData.control.Options = newListOfParts;
			}
			MyGameData.control.Save();
		}
	}

	private string CarType(){
		//Check to see if this is a default engine or we need to refer to the prefab as a template
		int Standard=1;
		GameObject EnginePlaceholder = GameObject.Find("SelectedCar/EnginePlaceHolder");
		// A car with an EnginePlaceHolder child is looked up by its EngineType, so cars with the
		// same EngineType read the same upgrade entries.
		if (EnginePlaceholder) {
			Standard=0;
		}
		string defaultGameObjectName = string.Empty;
		if(Standard==1)
		{
			defaultGameObjectName = SelectedCar.GetComponent<CarDetails> ().GameObjectName;
		}
		else
		{
			defaultGameObjectName = SelectedCar.GetComponent<CarDetails> ().EngineType;
		}

		return defaultGameObjectName;
	}
	//Sets all engine models based on the saved performance upgrades
	//Supercharger Stage changes for the "Supercharger Stage 1" etc..Else just leave default model
	//Turbo Stage changes for the "Turbo Stage 1" etc..Else just leave default model
	public void EnableVisibleEngineStuff(){
		string gameObjectName = CarType ();

		float upgradeLevel = 0.0f;
		GameObject defaultModel = SelectedCar.GetComponent<CarDetails> ().StandardEngine;
		GameObject stage1TurboModel = SelectedCar.GetComponent<CarDetails>().Stage1Turbo;
		GameObject stage1SuperchargerModel = SelectedCar.GetComponent<CarDetails>().Stage1Supercharger;
		GameObject stage2TurboModel = SelectedCar.GetComponent<CarDetails>().Stage2Turbo;
		GameObject stage2SuperchargerModel = SelectedCar.GetComponent<CarDetails>().Stage2Supercharger;
		GameObject stage3TurboModel = SelectedCar.GetComponent<CarDetails>().Stage3Turbo;
		GameObject stage3SuperchargerModel = SelectedCar.GetComponent<CarDetails>().Stage3Supercharger;
		// Every model is reset to the standard engine first, so a car with no upgrade entries
		// shows only that.
		if (defaultModel) {
			defaultModel.SetActive (true);
		}
		if (stage1TurboModel) {
			stage1TurboModel.SetActive (false);
		}
		if (stage2TurboModel) {
			stage2TurboModel.SetActive (false);
		}
		if (stage3TurboModel) {
			stage3TurboModel.SetActive (false);
		}
		if (stage1SuperchargerModel) {
			stage1SuperchargerModel.SetActive (false);
		}
		if (stage2SuperchargerModel) {
			stage2SuperchargerModel.SetActive (false);
		}
		if (stage3SuperchargerModel) {
			stage3SuperchargerModel.SetActive (false);
		}


		//Load the emtpy or engine values
		if (MyGameData.control) {
			MyGameData.control.Load ();
			//Check through the options
			foreach (OptionList myPart in MyGameData.control.Options) {


				// Upgrades are keyed by CarType(), not by the CarList name used for other options.
				// Option1 must parse as a number or float.Parse throws.
				if (myPart.Category.IndexOf ("PerformanceUpgrade") > -1 && myPart.GameObjectName == gameObjectName) {
					upgradeLevel = float.Parse (myPart.Option1);
					if (myPart.Category.IndexOf ("Supercharger") > -1) {
						//Enable or disable based on value
						if (upgradeLevel > 4) {
							if(stage3SuperchargerModel){
								stage3SuperchargerModel.SetActive(true);
							}
						}else if(upgradeLevel > 2) {
							if(stage2SuperchargerModel){
								stage2SuperchargerModel.SetActive(true);
							}
						}else if(upgradeLevel > 0) {
							if(stage1SuperchargerModel){
								stage1SuperchargerModel.SetActive(true);
							}
						}
						//Turn off the standard engine if something else is on
						if (upgradeLevel > 0) {
							if (defaultModel) {
								defaultModel.SetActive (false);
							}
						}
					}
					if (myPart.Category.IndexOf ("Turbo") > -1) {
						if (upgradeLevel > 4) {
							if(stage3TurboModel){
								stage3TurboModel.SetActive(true);
							}
						}else if(upgradeLevel > 2) {
							if(stage2TurboModel){
								stage2TurboModel.SetActive(true);
							}
						}else if(upgradeLevel > 0) {
							if(stage1TurboModel){
								stage1TurboModel.SetActive(true);
							}
						}
						//Turn off the standard engine if something else is on
						if (upgradeLevel > 0) {
							if (defaultModel) {
								defaultModel.SetActive (false);
							}
						}
					}
				}
			}
		}

	}

	private void HideSelectableParts() {
		//Turn off all visible selections first
		//Find colour first
		string selcol = string.Empty;
		foreach (OptionList myPart2 in MyGameData.control.Options) {
			if (myPart2.Category == "CarColour" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {
				selcol = myPart2.Option1;
			}
		}
		//Default colour of RCC is (0.05f, 0.05f, 0.05f)
		//so also set this on cars with no defaults set
		if (selcol != string.Empty) {
			SetColor (selcol);
		} else {
			SetColor ("050505");
		}


		Transform parts = SelectedCar.transform.Find("Chassis/Parts");
		//Enable default versions of parts
			foreach (Transform trans in parts) {
			// Names with a "1" from the third character on count as default parts and are shown;
			// every other variant is hidden, e.g. "Spoiler1" on, "Spoiler2" off.
			if(trans.gameObject.name.IndexOf("1")>1){
					trans.gameObject.SetActive (true);
				}else{

					trans.gameObject.SetActive (false);
				}
			if (selcol != string.Empty) {
							MeshRenderer[] objects2 = (trans.GetComponentsInChildren<MeshRenderer>(true));
							
							foreach (MeshRenderer object2 in objects2) { 
								
								var materials2 = object2.sharedMaterials;
								//RCC uses Ext1 for exterior colour
								string cvstr = selcol.Substring (0, 2);
								float col_r = int.Parse (cvstr) / 10.0f;
								cvstr = selcol.Substring (2, 2);
								float col_g = int.Parse (cvstr) / 10.0f;
								cvstr = selcol.Substring (4, 2);
								float col_b = int.Parse (cvstr) / 10.0f;
								foreach (Material mat in materials2) { 
							if (mat.name.IndexOf("Ext1") >= 0)
									{
										mat.color = new Color (col_r, col_g, col_b);
									} 
								}
							}
			}
			}

		//Enable any parts that have been fitted
		var objectName = CarList [SelectedCarIndex].gameObject.name;
		foreach (MyCarInfo myCar in MyGameData.control.ListOfCars) {
			if (myCar.GameObjectName == objectName) {
				foreach (PartList myPart in myCar.Parts) {
					if (myPart.InUse == 1) { //Only use the actually enabled bits
						foreach (Transform trans in parts) {
							if(trans.gameObject.name == myPart.GameObjectName ){
								trans.gameObject.SetActive (true);
								//Disable corresponding base part from prefab
								GameObject objectToDisable = GameObject.Find("SelectedCar/Chassis/Parts/" + trans.gameObject.name.Substring(0,trans.gameObject.name.Length-1) + "1");
								if(objectToDisable){
									objectToDisable.SetActive(false);
								}
								//Disable corresponding base part from prefab
								Transform objectToDisable2 = SelectedCar.transform.Find("Chassis/Parts/" + trans.gameObject.name.Substring(0,trans.gameObject.name.Length-1) + "1");
								if(objectToDisable2){
									objectToDisable2.gameObject.SetActive(false);
								}
							}
						}
					}
				}
			}
		}

		//Wheel type
		string myWheel = string.Empty;
		foreach (OptionList myPart2 in MyGameData.control.Options) {
			if (myPart2.Category == "WheelType" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {
				myWheel = myPart2.Option1;
			}
		}
		if (myWheel != string.Empty) {
			ChangeWheels (myWheel);
		}

		//Tyre type
		string myTyre = string.Empty;
		foreach (OptionList myPart2 in MyGameData.control.Options) {
			if (myPart2.Category == "TyreType" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {
				myTyre = myPart2.Option1;
			}
		}
		if (myTyre != string.Empty) {
			ChangeTyres (myTyre);
		}

		//Unlock colour swatch
		//Remove the Locked image
		MainMenuHandler ourLink = GameObject.Find("MenuHandler").GetComponentInChildren<MainMenuHandler> ();
		GameObject GColorPanel = ourLink.PaintPanel;
		Transform[] ColorparentTransform = GColorPanel.GetComponentsInChildren<Transform> (true);
		// The panel is shared by all cars, so every Locked overlay is shown again before the ones
		// this car has bought are hidden.
		foreach (Transform trans in ColorparentTransform) {
			//Show all buttons
			trans.gameObject.SetActive (true);

		}
		Text[] ColorText = GColorPanel.GetComponentsInChildren<Text> (true);
		foreach (Text trans in ColorText) {
			//Set the new named Text
			trans.text ="$" + ColorPrice.ToString();
		}

		string selcol2 = string.Empty;
		foreach (OptionList myPart2 in MyGameData.control.Options) {
			//Hide button if this item has been purchased
			foreach (Transform trans in ColorparentTransform) {
				if (myPart2.Category == "ColorSwatch" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {
					if (trans.name == myPart2.Option1 + "Locked") {
						//Find the image component of the button
						trans.gameObject.SetActive (false);
					}
				}

			}
		}

		//WHEELS
		//Remove Locked images for wheels
		GameObject GWheelPanel = ourLink.WheelsPanel;
		Transform[] WheelparentTransform = GWheelPanel.GetComponentsInChildren<Transform> (true);
		// Same reset as the paint panel: show every overlay, then hide the purchased ones.
		foreach (Transform trans in WheelparentTransform) {
			//Show all buttons
			trans.gameObject.SetActive (true);

		}
		Text[] WheelText = GWheelPanel.GetComponentsInChildren<Text> (true);
		foreach (Text trans in WheelText) {
			//Set the new named Text
			trans.text ="$" + WheelPrice.ToString();
		}

		string selwheel2 = string.Empty;
		foreach (OptionList myPart2 in MyGameData.control.Options) {
			//Hide button if this item has been purchased
			foreach (Transform trans in WheelparentTransform) {
				if (myPart2.Category == "WheelSwatch" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {
					if (trans.name == myPart2.Option1 + "Locked") {
						//Find the image component of the button
						trans.gameObject.SetActive (false);
					}
				}

			}
		}

		//Tyres
		//Remove Locked images for Tyres
		GameObject GTyrePanel = ourLink.TyresPanel;
		Transform[] TyreparentTransform = GTyrePanel.GetComponentsInChildren<Transform> (true);
		// Same reset as the paint panel: show every overlay, then hide the purchased ones.
		foreach (Transform trans in TyreparentTransform) {
			//Show all buttons
			trans.gameObject.SetActive (true);

		}
		Text[] TyreText = GTyrePanel.GetComponentsInChildren<Text> (true);
		foreach (Text trans in TyreText) {
			//Set the new named Text
			trans.text ="$" + TyresPrice.ToString();
		}

		string seltyre2 = string.Empty;
		foreach (OptionList myPart2 in MyGameData.control.Options) {
			//Hide button if this item has been purchased
			foreach (Transform trans in TyreparentTransform) {
				if (myPart2.Category == "TyreSwatch" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {
					if (trans.name == myPart2.Option1 + "Locked") {
						//Find the image component of the button
						trans.gameObject.SetActive (false);
					}
				}

			}
		}

		//Suspension
		//Hilight options that have been unlocked, unhighlight all if not unlocked
		GameObject GSuspensionPanel = ourLink.SuspensionPanel;
		GameObject GPurchaseSuspensionButton = ourLink.SuspensionPurchaseButton;
		Slider[] sliders = GSuspensionPanel.GetComponentsInChildren<Slider> (true);
		// Sliders start locked with the purchase button shown; an unlock entry for this car below
		// turns them on and hides the button. Both steps run inside the slider loops, so with no
		// sliders the button is left as it was.
		foreach (Slider slider in sliders) {
			slider.interactable = false;
			//Ensure the button is active
			GPurchaseSuspensionButton.SetActive (true);

		}
		foreach (OptionList myPart2 in MyGameData.control.Options) {
			//Hide button if this item has been purchased
				if (myPart2.Category == "SuspensionUnlock" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {

				foreach (Slider slider in sliders) {
					slider.interactable = true;
					//Disable the unlock button
					GPurchaseSuspensionButton.SetActive (false);
				}
			}

				if (myPart2.Category == "FrontSuspensionSet" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {
					// Wheels 0 and 1 are the front pair, 2 and 3 the rear, matching the setters
					// further down.
					SelectedCar.GetComponent<CarController>().wheels[0].suspensionTravel=myPart2.Option2;
					SelectedCar.GetComponent<CarController>().wheels[1].suspensionTravel=myPart2.Option2;
				}
				if (myPart2.Category == "RearSuspensionSet" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {
					SelectedCar.GetComponent<CarController>().wheels[2].suspensionTravel=myPart2.Option2;
					SelectedCar.GetComponent<CarController>().wheels[3].suspensionTravel=myPart2.Option2;
				}
				if (myPart2.Category == "FrontOffsetSet" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {
					SelectedCar.GetComponent<CarController>().SetWheelOffset("Front",myPart2.Option2);
				}
				if (myPart2.Category == "RearOffsetSet" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {
					SelectedCar.GetComponent<CarController>().SetWheelOffset("Rear",myPart2.Option2);
				}
				if (myPart2.Category == "FrontCamberSet" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {
					Transform camberWheel = SelectedCar.GetComponent<CarController>().wheels[0].transform;
					// Setting eulerAngles sets the world rotation with X and Y zeroed. Left and
					// right get opposite signs, e.g. 3 gives -3° on wheel 0 and 3° on wheel 1.
					camberWheel.eulerAngles = new Vector3 (0f, 0f, -1f*myPart2.Option2);
					camberWheel = SelectedCar.GetComponent<CarController>().wheels[1].transform;
					camberWheel.eulerAngles = new Vector3 (0f, 0f, 1f*myPart2.Option2);
				}
				if (myPart2.Category == "RearCamberSet" && myPart2.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {
					Transform camberWheel = SelectedCar.GetComponent<CarController>().wheels[2].transform;
					camberWheel.eulerAngles = new Vector3 (0f, 0f, -1f*myPart2.Option2);
					camberWheel = SelectedCar.GetComponent<CarController>().wheels[3].transform;
					camberWheel.eulerAngles = new Vector3 (0f, 0f, 1f*myPart2.Option2);
				}

		}
		EnableVisibleEngineStuff ();


		//Reapply reflection in all children if possible
		if (SelectedCar) {
			// Without includeInactive this reaches only renderers on active objects, so parts
			// hidden at this point keep their old cubemap.
			Renderer[] renderers = SelectedCar.GetComponentsInChildren<Renderer> ();
			foreach (Renderer rend in renderers) {
				foreach (Material mat in rend.sharedMaterials) {
					mat.SetTexture ("_Cube", MyCubeMap);
				}
			}
		}
	}

	public void NextCar() {
		//Move to next index
		if (SelectedCarIndex < CarList.Length-1) {
			SelectedCarIndex++;
		} else {
			SelectedCarIndex = 0;
		}
		//Search and destroy old copy
		if (SelectedCar) {
			Destroy(SelectedCar);
		}
		SelectedCar = Instantiate(CarList[SelectedCarIndex]);
		var objectName = CarList [SelectedCarIndex].gameObject.name;
		SelectedCar.name = "SelectedCar";
		SelectedCar.SetActive (true);

		//CHECK IF CAR IS LOCKED
		foreach (MyCarInfo myCar in MyGameData.control.ListOfCars) {
			if (myCar.GameObjectName == objectName) {

				CarUnlocked ();
				break;

			} else {
				CarLocked ();
			}

		}
		//Store current selection
		PlayerPrefs.SetInt ("CarIndex", SelectedCarIndex);

		//Update performance bar graph
		CarDetails carData = SelectedCar.GetComponent<CarDetails> ();
		Rigidbody myRigidBody = SelectedCar.GetComponent<Rigidbody> ();
		if (carData && myRigidBody) {
			// Values are scaled for the chart, e.g. a mass of 1250 gives 0.25 and an engine power
			// of 1250000 gives 0.5.
			PerformanceChart.NewGraph (new float[] { carData.BaseEnginePower/2500000f, myRigidBody.mass/5000f });
		}

		//Remove colour changes etc.. remove body kit by default, do not change tyres by default
		HideSelectableParts ();

	}

	public void CarUnlocked() {
		TuneCar.gameObject.SetActive (true);
		NextButton.gameObject.SetActive (true);
		Purchase.gameObject.SetActive (false);
		Price.gameObject.SetActive (false);
		Lock.gameObject.SetActive (false);
	}
	public void CarLocked() {
		TuneCar.gameObject.SetActive (false);
		NextButton.gameObject.SetActive (false);
		Purchase.gameObject.SetActive (true);
		Price.gameObject.SetActive (true);
		Lock.gameObject.SetActive (true);
		Price.GetComponent<Text>().text = SelectedCar.GetComponent<CarDetails>().Price.ToString();
	}

	public void PrevCar() {
		if (SelectedCar) {
			Destroy(SelectedCar);
		}
		//Move to previous index
		if (SelectedCarIndex == 0) {
			SelectedCarIndex = CarList.Length-1;
		} else {
			SelectedCarIndex--;
		}
		//Reinstantiate the object
		SelectedCar = Instantiate(CarList[SelectedCarIndex]);
		var objectName = CarList [SelectedCarIndex].gameObject.name;
		SelectedCar.name = "SelectedCar";
		SelectedCar.SetActive (true);

		//CHECK IF CAR IS LOCKED
		foreach (MyCarInfo myCar in MyGameData.control.ListOfCars) {
			if (myCar.GameObjectName == objectName) {
				
				CarUnlocked ();
				break;

			} else {
				CarLocked ();
			}

		}
		//Store current selection
		PlayerPrefs.SetInt ("CarIndex", SelectedCarIndex);

		//Update performance bar graph
		CarDetails carData = SelectedCar.GetComponent<CarDetails> ();
		Rigidbody myRigidBody = SelectedCar.GetComponent<Rigidbody> ();
		if (carData && myRigidBody) {
			PerformanceChart.NewGraph (new float[] { carData.BaseEnginePower/2500000f, myRigidBody.mass/5000f });
		}
		//Remove colour changes etc.. remove body kit by default, do not change tyres by default
		HideSelectableParts ();

	}

	public void SelectCar() {
		//Processing Image
		LoadingButton.gameObject.SetActive(true);
		//save the current car for use in the track
		DontDestroyOnLoad(SelectedCar);

		//Make the RCC canvas persistant too so the UI can be interacted with in the next level without error message

		DontDestroyOnLoad (GameObject.Find ("RCCCanvas"));

		//Combine the wheels to boost fps
		CombineChildren combiner = SelectedCar.GetComponentInChildren<CombineChildren> ();
		CarController carController = SelectedCar.GetComponent<CarController>();
		combiner.ProcessMeshes(carController.wheels[0].model);
		combiner.ProcessMeshes(carController.wheels[1].model);
		combiner.ProcessMeshes(carController.wheels[2].model);
		combiner.ProcessMeshes(carController.wheels[3].model);
		//Combine everything
		combiner.ProcessMeshes(null);

		//Move to the ground level gamefield for testing and to avoid flicker
		Transform myTransform = SelectedCar.transform;
		myTransform.position = new Vector3 (0f, 2f, myTransform.position.z); //Don't set z to avoid tp problems

		// The banner is a native view that does not go away with the scene, so it is destroyed
		// before loading. bannerView exists only when AdsEnabled is 1.
		if (AdsEnabled == 1) {
			bannerView.Destroy ();
		}
		Application.LoadLevel ("PrepCar");
	}
		
	public void Facebook() {
		Application.OpenURL ("https://www.facebook.com/ExampleGamePage");
	}
		
	public void Leaderboards() {
		GooglePlayManager.instance.ShowLeaderBoardsUI ();
	}

	public void PurchaseCar() {
		MyGameData.control.Load ();
		if (SelectedCar.GetComponent<CarDetails> ().Price <= MyGameData.control.coins) {
			MyCarInfo tempCar = new MyCarInfo ();

			// A new entry with an empty Parts array is what marks the car as bought; NextCar and
			// PrevCar only check for its name.
			tempCar.GameObjectName = CarList [SelectedCarIndex].gameObject.name;
			PartList[] tempList = new PartList[0];
			tempCar.Parts = tempList;

			List<MyCarInfo> tempListOfCars = MyGameData.control.ListOfCars.ToList();
			tempListOfCars.Add(tempCar);
			MyCarInfo[] newListOfCars = tempListOfCars.ToArray();
			MyGameData.control.ListOfCars = newListOfCars;

			CarUnlocked ();
			//deduct the cost

			MyGameData.control.coins = MyGameData.control.coins - SelectedCar.GetComponent<CarDetails>().Price;
			MyGameData.control.Save();

			RefreshCoinText ();
		}
	}

	public void ImportedCars() {
		// Same as SelectCar: the native banner must go before the scene changes.
		if (AdsEnabled == 1) {
			bannerView.Destroy ();
		}
		//Better to load all the models again than pass temp file in
		Application.LoadLevel ("Car_Selection_Import");

	}
	public void AddOptionFloat(float value, string cat) {
		MyGameData.control.Load();
		int flag=0;
		foreach (OptionList myPart in MyGameData.control.Options)
		{
			// Stores the value in Option2, keyed by category and car name. Every matching entry is
			// updated; one is appended only when none exists.
			if (myPart.Category==cat && myPart.GameObjectName==CarList[SelectedCarIndex].gameObject.name) {
				myPart.Option2 = value;
				flag=1;
			}
		}
		if (flag == 0) {
			OptionList temp = new OptionList ();
			temp.Category = cat;
			temp.GameObjectName = CarList [SelectedCarIndex].gameObject.name;
			temp.Option2 = value;
			List<OptionList> tempListOfParts = MyGameData.control.Options.ToList();
			tempListOfParts.Add(temp);
			OptionList[] newListOfParts = tempListOfParts.ToArray();
			MyGameData.control.Options = newListOfParts;
		}
		MyGameData.control.Save();
	}
	public void FrontSuspensionSet(float value) {
		SelectedCar.GetComponent<RCCCarControllerV2>().wheels[0].suspensionTravel=value;
		SelectedCar.GetComponent<RCCCarControllerV2>().wheels[1].suspensionTravel=value;
		AddOptionFloat(value, "FrontSuspensionSet");
	}
	public void RearSuspensionSet(float value) {
		SelectedCar.GetComponent<RCCCarControllerV2>().wheels[2].suspensionTravel=value;
		SelectedCar.GetComponent<RCCCarControllerV2>().wheels[3].suspensionTravel=value;
		AddOptionFloat(value, "RearSuspensionSet");
	}
	public void FrontOffsetSet(float value) {
		SelectedCar.GetComponent<CarController>().SetWheelOffset("Front",value);
		AddOptionFloat(value, "FrontOffsetSet");
	}
	public void RearOffsetSet(float value) {
		SelectedCar.GetComponent<CarController>().SetWheelOffset("Rear",value);
		AddOptionFloat(value, "RearOffsetSet");
	}
	public void FrontCamberSet(float value) {
		Transform myWheel = SelectedCar.GetComponent<RCCCarControllerV2>().wheels[0].transform;
		// Same mirrored rule as when reapplying saved camber: the left wheel gets -value, the
		// right +value, in world angles.
		myWheel.eulerAngles = new Vector3 (0f, 0f, -1f*value);
		myWheel = SelectedCar.GetComponent<RCCCarControllerV2>().wheels[1].transform;
		myWheel.eulerAngles = new Vector3 (0f, 0f, 1f*value);
		AddOptionFloat(value, "FrontCamberSet");
	}
	public void RearCamberSet(float value) {
		Transform myWheel = SelectedCar.GetComponent<RCCCarControllerV2>().wheels[2].transform;
		myWheel.eulerAngles = new Vector3 (0f, 0f, -1f*value);
		myWheel = SelectedCar.GetComponent<RCCCarControllerV2>().wheels[3].transform;
		myWheel.eulerAngles = new Vector3 (0f, 0f, 1f*value);
		AddOptionFloat(value, "RearCamberSet");
	}

	public void UnlockCarPart(string inname, string cat) {
		MyGameData.control.Load ();
		if (BodykitPrice <= MyGameData.control.coins) {
			//find version of car to store data against 
			MyCarInfo tempCar = new MyCarInfo ();
			// A fresh MyCarInfo stands for "not found"; only a car found in ListOfCars gets the
			// part and is charged.
			foreach (MyCarInfo myCar in MyGameData.control.ListOfCars) {
				// AvailableContent is indexed with the CarList index, so both arrays must list
				// cars in the same order.
				if (myCar.GameObjectName == AvailableContent [SelectedCarIndex].GameObjectName) {
					tempCar = myCar;
				}
			}

			//if the car is there update the stats
			if (tempCar.GameObjectName != null) {
				List<PartList> tempListOfParts = tempCar.Parts.ToList ();
				PartList temp = new PartList ();
				temp.Category = cat;
				temp.GameObjectName = inname;
				// Bought parts start unfitted; SelectCarPart sets InUse.
				temp.InUse = 0;
				tempListOfParts.Add (temp);
				PartList[] newListOfParts = tempListOfParts.ToArray ();
				tempCar.Parts = newListOfParts;
				//deduct the cost

				MyGameData.control.coins = MyGameData.control.coins - BodykitPrice;
				MyGameData.control.Save ();

				RefreshCoinText ();

				//Change the button layout for the added option
				ProcessBodyPartButtons (cat);
			}
		}
	}

	public void SelectCarPart(string inname, string cat) {
		MyGameData.control.Load ();
		//Show selected part, hide others
		GameObject parts = GameObject.Find("SelectedCar/Chassis/Parts");
		Transform[] objects = parts.GetComponentsInChildren<Transform> (true);
		foreach (Transform trans in objects) {
			if(trans.gameObject.name == inname ){
				trans.gameObject.SetActive (true);
			}
			else if(trans.gameObject.name.IndexOf(inname.Substring(0,inname.Length-1))>=0){
				trans.gameObject.SetActive (false);
			}
		}

		//find version of car to store data against 
		MyCarInfo tempCar = new MyCarInfo ();
		foreach (MyCarInfo myCar in MyGameData.control.ListOfCars) {
			if (myCar.GameObjectName == AvailableContent [SelectedCarIndex].GameObjectName) {
				tempCar = myCar;
			}
		}

		//if the car is there update the stats
		if (tempCar.GameObjectName != null) {
			// In each pass the category reset runs before the name check, so the chosen part ends
			// with InUse 1 and every other part of that category with 0.
			foreach (PartList myPart in tempCar.Parts) {
				if (myPart.Category == cat) {
					myPart.InUse = 0;
				}
				if (myPart.GameObjectName == inname) {
					myPart.InUse = 1;
				}
			}

		}

		MyGameData.control.Save ();

	}



	/// <summary>
	/// Kept out of serialization, so the scaler is looked up again at run time.
	/// </summary>
	[System.NonSerialized]
	private CanvasScaler canvasScaler;
	
	/// <summary>
	/// Returns scale factor from reference resolution and current resolution.
	/// </summary>
	private Vector2 ScreenScale {
		get {
			if (canvasScaler == null)
				canvasScaler = GameObject.Find ("Canvas").GetComponentInParent<CanvasScaler> ();
			if (canvasScaler) {
				// Ratio of the real screen to the canvas reference size, e.g. 1920x1080 against
				// 1280x720 gives (1.5, 1.5). Without a CanvasScaler it falls back to (1, 1).
				return new Vector2 (Screen.width / canvasScaler.referenceResolution.x, Screen.height / canvasScaler.referenceResolution.y);
			}
			return Vector2.one;
		}
	}

	//Update body kit buttons based on category
	public void ProcessBodyPartButtons(string PartCategory) {
		MainMenuHandler ourLink = GameObject.Find("MenuHandler").GetComponentInChildren<MainMenuHandler> ();
		// Any open body panel is hidden before one category's buttons are built.
		ourLink.HideBodyPanel ();

		// Buttons are laid out left to right, starting at -560 and 140 apart, scaled to the
		// screen; at scale 1.5 they land at -840, -630, -420 and so on.
		float Offset = -560.0f;
		Offset *= ScreenScale.x; //Adjust for Screen (better)
		int flag = 1;


		//Load the correct panel
		GameObject BodyPanel, TempDestroy;
		// A placeholder named "temp" marks an unknown category; the name check below then builds
		// no buttons.
		GameObject myGameObject = new GameObject("temp");

		TempDestroy = myGameObject;
		switch (PartCategory) {
		case "FrontBars":
            BodyPanel = ourLink.BodyFrontPanel;
            // Each category also moves the orbit camera toward that part of the car.
            GetComponent<OrbitCamera>().SetCamPosition(new Vector3(-1.3f, -0.4f, 5f));
            break;
		case "RearBars":
            BodyPanel = ourLink.BodyRearPanel;
                GetComponent<OrbitCamera>().SetCamPosition(new Vector3(-1.3f, -0.4f, -5f));
            break;
		case "Sideskirts":
            BodyPanel = ourLink.BodySideskirtsPanel;
                GetComponent<OrbitCamera>().SetCamPosition(new Vector3(-5.2f, 0f, 0f));
            break;
		case "Bonnets":
            BodyPanel = ourLink.BodyBonnetPanel;
                GetComponent<OrbitCamera>().SetCamPosition(new Vector3(-1.0f, 1.0f, 6));
            break;
		case "Spoilers":
            BodyPanel = ourLink.BodySpoilerPanel;
                GetComponent<OrbitCamera>().SetCamPosition(new Vector3(-1.0f, 1.0f, -6));
            break;
		case "Guards":
            BodyPanel = ourLink.BodyGuardPanel;
                GetComponent<OrbitCamera>().SetCamPosition(new Vector3(-2f, .3f, 4.66f));
            break;
		default:
			BodyPanel = myGameObject;
			break;
		}
		// Destroy is deferred until after the current frame's update, so BodyPanel.name can still
		// be read below when it points at the placeholder.
		Destroy (TempDestroy);
		//If there is a real parts panel try to show it
		if (BodyPanel.name != "temp") {

			//Get the current GameObject name
			foreach (AvailableCars myCar in AvailableContent) {
				if (myCar.GameObjectName == CarList [SelectedCarIndex].gameObject.name) {

					//Buttons
					//Create the panel only if there are buttons to add
					//Add a simple button for each part
					foreach (AvailableParts myPart in myCar.Parts) {
						// The panel is switched on only when this car has at least one part in the
						// category.
						if (myPart.Category == PartCategory) {
							BodyPanel.SetActive(true);
							GameObject partBodyButton = Instantiate (ButtonPrefab);

							partBodyButton.SetActive (true);
							partBodyButton.transform.SetParent(BodyPanel.transform, false);
							partBodyButton.transform.Translate (Vector3.right * Offset);
							partBodyButton.name = myPart.GameObjectName;

							//Look at the player's saved purchases and set up buttons as appropriate
							partBodyButton.GetComponentInChildren<Text>().text = BodykitPrice.ToString ("$#");
							if (myPart.ButtonImage) {
								partBodyButton.GetComponentInChildren<Image>().sprite = myPart.ButtonImage;
							}

							var PartName = myPart.GameObjectName;
							//The button can be used to buy the item
							partBodyButton.GetComponent<Button> ().onClick.AddListener (() => UnlockCarPart (PartName, PartCategory));
							//assume the default is owned and therefore should be hilighted and selectable
							if (flag == 1) {
								//Hide buy button
								partBodyButton.GetComponentInChildren<Text>().text = string.Empty;
								//Override the unlockCarPart method
								partBodyButton.GetComponent<Button> ().onClick.RemoveAllListeners ();
								PartName = myPart.GameObjectName;
								partBodyButton.GetComponent<Button> ().onClick.AddListener (() => SelectCarPart (PartName, PartCategory));
							} 

							MyCarInfo tempCar = new MyCarInfo ();
							foreach (MyCarInfo myCar2 in MyGameData.control.ListOfCars) {
								if (myCar2.GameObjectName == AvailableContent [SelectedCarIndex].GameObjectName) {
									tempCar = myCar2;
								}

							}
							//check if the player has already unlocked it
							foreach (PartList myPart2 in tempCar.Parts) {
								if (myPart2.GameObjectName == myPart.GameObjectName) {
									//Hide buy button
									partBodyButton.GetComponentInChildren<Text>().text = string.Empty;
									//Override the unlockCarPart method
									partBodyButton.GetComponent<Button> ().onClick.RemoveAllListeners ();
									PartName = myPart.GameObjectName;
									partBodyButton.GetComponent<Button> ().onClick.AddListener (() => SelectCarPart (PartName, PartCategory));
								} 
							}
							// flag counts buttons built so far, so only the first is treated as
							// the default.
							flag++;
							Offset += 140f*ScreenScale.x; //Adjusted for canvas scaler
						}
					}
				}
			}
		}
	}

}
