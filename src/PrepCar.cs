/*
 * Runs the garage screen for the car found in the scene under the name SelectedCar. It shows one
 * of the game-mode, engine, tuning or suspension panels at a time, sells track unlocks and staged
 * tuning parts for coins, and then sets up the car and loads a track scene. Purchases are kept as
 * OptionList records in MyGameData.control.Options, keyed by category and by CarType().
 * CalculateUpgrades must run before CalculateCarClass and before the stats text is built.
 * OpenTuneWindow sets the category and the price that PurchaseUpgrade and PurchaseDowngrade then
 * use.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using DigitalRuby.SoundManagerNamespace;
using System;
using System.IO;
using UnityEngine.UI;

public class PrepCar : MonoBehaviour {

	/// <summary>
	/// Every object tagged Player at Start; their RCC controllers are switched off so nothing can
	/// be driven in this screen.
	/// </summary>
	private GameObject[] objects;
	/// <summary>
	/// The car being prepared. Almost every method reads components from it, so most of them fail
	/// if no object named SelectedCar was found in Start.
	/// </summary>
	private GameObject SelectedCar;
	/// <summary>
	/// The RCC driving canvas, hidden here and destroyed by PrevScene.
	/// </summary>
	private GameObject Controls;
	Renderer[] AllRenderers;
	public Cubemap MyCubeMap;
	public GameObject MainMenu;
	public GameObject GameModeDrift;
	public GameObject GameModeBurnout;
	public GameObject GameModeHighwayRun;
	public GameObject GameModeRace;
	public GameObject GameModeDrag;
	public GameObject SuspensionMenu;
	public GameObject EngineMenu;
	public GameObject TuningMenu;
	public GameObject TuningUpgradesMenu;
	public AudioClip I4Sound,I4Idle;
	public AudioClip I6Sound,I6Idle;
	public AudioClip V6Sound,V6Idle;
	public AudioClip V8Sound,V8Idle;
	public AudioClip RotarySound,RotaryIdle;
	public AudioClip V10Sound,V10Idle;
	public AudioClip V12Sound,V12Idle;
	public AudioClip BlowerSound,TurboSound,BOVSound1,BOVSound2,BOVSound3;
	public Button ButtonBov1,ButtonBov2,ButtonBov3;
	public Button TuneType1Normal,TuneType1Rotor,TuneType2Normal,TuneType2Rotor,TuneType3Normal,TuneType3Rotor;
	/// <summary>
	/// Sum of IncreasePercent/100 over all fitted non-transmission parts. Base power and torque are
	/// scaled by (1 + Multiplier), so 0.3 gives +30%.
	/// </summary>
	public float Multiplier=0;
	/// <summary>
	/// Reset to zero by CalculateUpgrades along with GearsAddon and not changed anywhere else in
	/// this class.
	/// </summary>
	public float SpeedAddon=0;
	public float GearsAddon=0;
	/// <summary>
	/// Base power times (1 + Multiplier). The stats text divides it by 1000 and labels it KW, so
	/// 150000 shows as "150KW".
	/// </summary>
	public float CalculatedEnginePower=0;
	public float CalculatedEngineTorque=0;
	/// <summary>
	/// Set only by SelectEngine: -100 for I4 and rotary, -50 for I6 and V6, 0 for V8, +100 for V10
	/// and V12. Prepare adds half of it to the base weight.
	/// </summary>
	public float WeightAdjustment=0;
	public string InEngineType="";
	/// <summary>
	/// Price of the next stage, as worked out by the last OpenTuneWindow call. PurchaseUpgrade
	/// charges this value, so the window must be opened before buying.
	/// </summary>
	private int UpgradePrice=0;
	/// <summary>
	/// Tuning category (such as "Turbo") chosen in OpenTuneWindow; purchase methods build
	/// "PerformanceUpgrade"+CurrentUpgrade from it.
	/// </summary>
	private string CurrentUpgrade="";
	public Image LoadingButton;
	public Text CarPower;
	/// <summary>
	/// Catalogue of tuning categories. Each entry holds staged parts with a price, an
	/// IncreasePercent and descriptions, and is matched against saved records by TuningCategory.
	/// </summary>
	public AvailableTuning[] EngineTuningParts;
	public Text EngineTuningCategoryDescription,EngineTuningPartDescription;
	public Image EngineTuningPartImage;

	void Start () {
		if (MyGameData.control)
		{
			// Stores the current scene name in the game data; MyGameData.control may be absent, so
			// every use here is guarded.
			MyGameData.control.SetCurrentLevel("PrepCar");
		}

		objects = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject ObjectNew in objects)
		{
			ObjectNew.GetComponent<RCCCarControllerV2> ().canControl = false;
		}		
	
		GameObject TempSelectedCar = GameObject.Find ("SelectedCar");
		if (TempSelectedCar)
		{
			SelectedCar = TempSelectedCar;
		}
		
		// Sets blow-off valve choice 1 as the default so later lookups of BovType always find a
		// value.
		if (!PlayerPrefs.HasKey("BovType")) {
			PlayerPrefs.SetInt ("BovType",1);
		}
		
		Controls = GameObject.Find("RCCCanvas");
		if (Controls)
		{
			Controls.GetComponent<Canvas>().enabled = false;
		}
		
		if (SelectedCar)
		{
			// Setting _Cube on sharedMaterials changes the material asset itself, so every
			// renderer using those materials gets the cubemap, not only this car.
			AllRenderers = SelectedCar.GetComponentsInChildren<Renderer>();
			foreach (Renderer rend in AllRenderers)
			{
				foreach(Material m in rend.sharedMaterials) {
					m.SetTexture ("_Cube", MyCubeMap);
				}
			}		
		}

		if(MyGameData.control)
		{
			// Loads saved coins and options before the buttons and upgrade calculations below read
			// them.
			MyGameData.control.Load();
		}

		// Each panel is disabled wholesale first and then re-enabled from the track list and owned
		// unlocks, so a button stays usable only if it is a Back or Unlock button, a default
		// track, or a purchased one.
		Button[] buttons = GameModeDrift.GetComponentsInChildren<Button>();
		MakeButtonsInactive (buttons);
		MakeButtonsActive (buttons);

		buttons = GameModeBurnout.GetComponentsInChildren<Button>();
		MakeButtonsInactive (buttons);
		MakeButtonsActive (buttons);
		
		buttons = GameModeHighwayRun.GetComponentsInChildren<Button>();
		MakeButtonsInactive (buttons);
		MakeButtonsActive (buttons);
		
		buttons = GameModeRace.GetComponentsInChildren<Button>();
		MakeButtonsInactive (buttons);
		MakeButtonsActive (buttons);

		buttons = GameModeDrag.GetComponentsInChildren<Button>();
		MakeButtonsInactive (buttons);
		MakeButtonsActive (buttons);

		// GameObject.Find only returns active objects, so the two menu entries are looked up while
		// active, hidden, and re-shown below through the kept references.
		GameObject EngineStage1 = GameObject.Find ("Canvas/EngineMenu/Engine");
		if (EngineStage1) {
			EngineStage1.SetActive (false);
		}	
		
		GameObject SuspensionStage1 = GameObject.Find ("Canvas/EngineMenu/Suspension");
		if (SuspensionStage1) {
			SuspensionStage1.SetActive (false);
		}	
		
		// A car with an EnginePlaceHolder child supports engine swaps; only then are the engine
		// and suspension entries shown. CarType() uses the same test.
		GameObject EngineStorePlaceholder = GameObject.Find ("SelectedCar/EnginePlaceHolder");

		if (EngineStorePlaceholder)
		{
			if (EngineStage1) {
				EngineStage1.SetActive (true);
			}	
			if (SuspensionStage1) {
				SuspensionStage1.SetActive (true);
			}	
		}

		RefreshCoinText ();

		// Also computes upgrades and class and writes the stats text, so the screen opens with
		// every panel closed and current figures shown.
		HideMenus ();

		if (!PlayerPrefs.HasKey("acount"))
		{
			PlayerPrefs.SetInt("acount",0);
		}
		
		// Shows an ad once the counter reaches 5, unless pmade is 1, and resets the counter to 0.
		// MyGameData.control is not checked here, unlike above.
		if (PlayerPrefs.GetInt("acount",0)>=5 && MyGameData.control.pmade!=1)
		{
			GameObject AdsShow = GameObject.Find("AdsShow");
			AdsShow.GetComponent<UnityAdsShow>().ShowAds5();
			PlayerPrefs.SetInt("acount",0);
		}

		if (SelectedCar)
		{
			CalculateUpgrades ();
			CalculateCarClass ();
			// Example: 150000 power and 300 torque display as "150KW", "303NM", then the engine
			// type and the class letter that CalculateCarClass just set.
			InEngineType=SelectedCar.GetComponent<CarDetails>().EngineType;
			CarPower.text=(CalculatedEnginePower/1000).ToString("0")+"KW"+"\n"+(CalculatedEngineTorque*1.01).ToString("0")+"NM"+"\nEngine: "+InEngineType+"\nClass: "+SelectedCar.GetComponent<RCCCarControllerV2>().CarClass;
		}	
	}

	/// <summary>
	/// Disables every button whose name contains neither "Back" nor "Unlock"; MakeButtonsActive
	/// then re-enables the allowed ones.
	/// </summary>
	private void MakeButtonsInactive(Button[] BList)
	{
		foreach(Button B in BList)
		{
			if(B.name.IndexOf("Back")==-1 && B.name.IndexOf("Unlock")==-1){
				B.interactable=false;
			}
		}
	}
	
	/// <summary>
	/// Matches buttons by naming rule: SceneName+"Button" starts the track and SceneName+"Unlock"
	/// buys it. Default tracks (AvailableDefault 1) get their start button enabled and their unlock
	/// button hidden. Locked ones show their cost on the unlock button. Afterwards any saved
	/// "TrackU" record unlocks its track the same way.
	/// </summary>
	private void MakeButtonsActive(Button[] BList)
	{
		foreach(Button B in BList)
		{
			foreach(AvailableTracks ANew in TrackDetails.i.Tracks)
			{
				if (ANew.SceneName+"Button"==B.name && ANew.AvailableDefault==1)
				{
					B.interactable=true;
				}
				else if (ANew.SceneName+"Unlock"==B.name && ANew.AvailableDefault==1)
				{
					B.gameObject.SetActive(false);
				}
				else if (ANew.SceneName+"Unlock"==B.name && ANew.AvailableDefault==0)
				{
					// The "#" format prints no digits for 0, so a zero cost leaves the label
					// empty; 1500 prints "1500".
					B.GetComponentInChildren<UnityEngine.UI.Text>().text=ANew.UnlockCost.ToString("#");
				}
			}
			if(MyGameData.control)
			{
				foreach(OptionList o in MyGameData.control.Options)
				{
					if (o.Category=="TrackU")
				{
					if (o.GameObjectName+"Button"==B.name)
						{
							B.interactable=true;
						}
					if (o.GameObjectName+"Unlock"==B.name)
						{
							B.gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Buys a track whose scene name is TrackName. Price stays at the 999 marker unless a track in
	/// TrackDetails matches. The purchase only goes ahead when a price was found and the freshly
	/// loaded coins cover it.
	/// </summary>
	public void UnlockTrack(string TrackName)
	{
		int Price=999;
		foreach(AvailableTracks ANew in TrackDetails.i.Tracks)
		{
			if (ANew.SceneName==TrackName)
			{
				Price=ANew.UnlockCost;
			}
		}
		if(MyGameData.control)
		{
			MyGameData.control.Load();
			if (Price!=999 && Price<=MyGameData.control.coins)
			{
				// Adds a "TrackU" record; MakeButtonsActive reads these records on later visits to
				// keep the track unlocked.
				OptionList ONew = new OptionList();

				ONew.Category="TrackU";
				ONew.GameObjectName=TrackName;
				
				// Options is an array, so the new record is added by copying into a list and
				// assigning a new array back.
				List<OptionList> tempOptions = MyGameData.control.Options.ToList();
				tempOptions.Add(ONew);
				OptionList[] Tot = tempOptions.ToArray();
				MyGameData.control.Options = Tot;
		
				// Both objects are found by name while still active, which is why the unlock
				// button can be found here before it is hidden.
				Button TNew = GameObject.Find(TrackName+"Button").GetComponent<Button>();
				TNew.interactable=true;
				
				GameObject UnlockMenu = GameObject.Find (TrackName+"Unlock");
				UnlockMenu.SetActive(false);
				
				MyGameData.control.coins=MyGameData.control.coins-Price;
				RefreshCoinText();
				
				// Saving last keeps the new record and the lower coin total together in the stored
				// data.
				MyGameData.control.Save();
			}
		}
	}

	/// <summary>
	/// Copies coins and notes from MyGameData.control into the header texts; without the game data
	/// the texts are left unchanged.
	/// </summary>
	public void RefreshCoinText()
	{
		if (MyGameData.control)
		{
			UnityEngine.UI.Text CoinText = GameObject.Find ("Canvas/HeaderBar/CoinText").GetComponent<UnityEngine.UI.Text>();
			if (CoinText)
			{
				CoinText.text=(0+MyGameData.control.coins).ToString();		
			}
			UnityEngine.UI.Text NotesText = GameObject.Find ("Canvas/HeaderBar/NotesText").GetComponent<UnityEngine.UI.Text>();
			if (NotesText)
			{
				NotesText.text=(0+MyGameData.control.notes).ToString();		
			}	
		}	
	}
	/// <summary>
	/// Destroys the car and the RCC canvas before returning to the car selection scene. Start here
	/// finds both by name, so removing them keeps old objects from being picked up again.
	/// </summary>
	public void PrevScene () {
		Destroy (Controls);
		Destroy (SelectedCar);
		SceneManager.LoadScene ("Car_Selection_Inbuilt", LoadSceneMode.Single);		
	}

	/// <summary>
	/// Closes every panel and then recomputes engine visuals, upgrades, class and the stats text.
	/// Each Show method calls this first, so the figures refresh on every menu switch.
	/// </summary>
	public void HideMenus ()
	{
		if (GameModeDrift)
		{
			GameModeDrift.SetActive(false);
		}	
		if (GameModeBurnout)
		{
			GameModeBurnout.SetActive(false);
		}	
		if (GameModeHighwayRun)
		{
			GameModeHighwayRun.SetActive(false);
		}	
		if (GameModeRace)
		{
			GameModeRace.SetActive(false);
		}
		if (GameModeDrag)
		{
			GameModeDrag.SetActive(false);
		}
		if (EngineMenu)
		{
			EngineMenu.SetActive(false);
		}
		if (TuningMenu)
		{
			TuningMenu.SetActive(false);
		}
		if (SuspensionMenu)
		{
			SuspensionMenu.SetActive(false);
		}		
		
		EnableVisibleEngineStuff ();

		CalculateUpgrades();
		CalculateCarClass ();

		if (SelectedCar)
		{
			InEngineType=SelectedCar.GetComponent<CarDetails>().EngineType;
		}		
		CarPower.text=(CalculatedEnginePower/1000).ToString("0")+"KW"+"\n"+(CalculatedEngineTorque*1.01).ToString("0")+"NM"+"\nEngine: "+InEngineType+"\nClass: "+SelectedCar.GetComponent<RCCCarControllerV2>().CarClass;
	}
	
	/// <summary>
	/// Class comes from power divided by (mass × 1.3333), in bands of 100: below 200 is f and 600
	/// or more is a. Example: 195000 power and 1200 kg give 195000 / 1600 ≈ 122, class f; 380000
	/// and 450 kg give about 633, class a. CalculatedEnginePower must already be current.
	/// </summary>
	public void CalculateCarClass ()
	{
		float carclass=CalculatedEnginePower/(SelectedCar.GetComponent<Rigidbody>().mass*1.3333f);
		if (carclass<200)
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().CarClass="f";
		}
		else if (carclass<300)
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().CarClass="e";
		}
		else if (carclass<400)
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().CarClass="d";
		}
		else if (carclass<500)
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().CarClass="c";
		}
		else if (carclass<600)
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().CarClass="b";
		}
		else
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().CarClass="a";
		}
	}
	
	public void ShowGameModeDrift ()
	{
		HideMenus ();
		if (GameModeDrift)
		{
			GameModeDrift.SetActive(true);
		}	
	}
	public void ShowGameModeRace ()
	{
		HideMenus ();
		if (GameModeRace)
		{
			GameModeRace.SetActive(true);
		}	
	}
	public void ShowGameModeBurnout ()
	{
		HideMenus ();
		if (GameModeBurnout)
		{
			GameModeBurnout.SetActive(true);
		}	
	}
	public void ShowGameModeHighwayRun ()
	{
		HideMenus ();
		if (GameModeHighwayRun)
		{
			GameModeHighwayRun.SetActive(true);
		}	
	}
	public void ShowGameModeDrag ()
	{
		HideMenus ();
		if (GameModeDrag)
		{
			GameModeDrag.SetActive(true);
		}	
	}

	public void ShowEngineMenu ()
	{
		HideMenus ();
		if (EngineMenu)
		{
			EngineMenu.SetActive(true);
		}
	}

	public void ShowTuningMenu ()
	{
		HideMenus ();
		if (TuningMenu)
		{
			TuningMenu.SetActive(true);
		}
		if (TuningUpgradesMenu)
		{
			TuningUpgradesMenu.SetActive(false);
		}
		// Reads the engine type again because SelectEngine may have changed it since the screen
		// opened.
		InEngineType=SelectedCar.GetComponent<CarDetails>().EngineType;		
		// Rotary engines hide the three normal tuning buttons and show their rotor variants.
		if (InEngineType=="Rotary")
		{
			TuneType1Normal.gameObject.SetActive(false);
			TuneType2Normal.gameObject.SetActive(false);
			TuneType3Normal.gameObject.SetActive(false);
			TuneType1Rotor.gameObject.SetActive(true);
			TuneType2Rotor.gameObject.SetActive(true);
			TuneType3Rotor.gameObject.SetActive(true);
		}		
		else
		{
			TuneType1Rotor.gameObject.SetActive(false);
			TuneType2Rotor.gameObject.SetActive(false);
			TuneType3Rotor.gameObject.SetActive(false);
			TuneType1Normal.gameObject.SetActive(true);
			TuneType2Normal.gameObject.SetActive(true);
			TuneType3Normal.gameObject.SetActive(true);
		}
	}
	
	public void ShowSuspensionMenu ()
	{
		HideMenus ();
		if (SuspensionMenu)
		{
			SuspensionMenu.SetActive(true);
		}
	}

	/// <summary>
	/// Front wheels are indexes 0 and 1 of the RCC wheel array; the slider value becomes their
	/// suspension travel directly.
	/// </summary>
	public void FrontSuspensionSet(float value)
	{
		SelectedCar.GetComponent<RCCCarControllerV2>().wheels[0].suspensionTravel=value;
		SelectedCar.GetComponent<RCCCarControllerV2>().wheels[1].suspensionTravel=value;		
	}
	/// <summary>
	/// Rear wheels are indexes 2 and 3, the same pair the smoke emitters are taken from.
	/// </summary>
	public void RearSuspensionSet(float value)
	{
		SelectedCar.GetComponent<RCCCarControllerV2>().wheels[2].suspensionTravel=value;
		SelectedCar.GetComponent<RCCCarControllerV2>().wheels[3].suspensionTravel=value;		
	}
	
	/// <summary>
	/// Matches the engine code by substring, family first and size second. Example: "I418" takes
	/// the I4 branch, sets the I4 sounds and a weight change of -100, then sets torque 290 and
	/// power 130000. Family order matters, because the first matching branch wins.
	/// </summary>
	public void SelectEngine(string EngineType)
	{
		// Cleared first so a code that matches no family leaves no earlier weight change behind.
		WeightAdjustment=0;
		if (EngineType.IndexOf("I4")>-1)
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engine=I4Sound;			
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engineIdle=I4Idle;	
			// CarType() returns this engine type for engine-swap cars, so changing the engine also
			// changes which saved upgrade records apply.
			SelectedCar.GetComponent<CarDetails>().EngineType="I4";
			WeightAdjustment=-100f;
			// If no size code matches, the base torque and power already on CarDetails stay as
			// they were, while the sounds and type still change.
			if (EngineType.IndexOf("I416")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=260;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=110000;
			}
			else if (EngineType.IndexOf("I418")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=290;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=130000;
			}
			else if (EngineType.IndexOf("I420")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=310;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=150000;
			}
		}	
		else if (EngineType.IndexOf("I6")>-1)
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engine=I6Sound;			
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engineIdle=I6Idle;	
			SelectedCar.GetComponent<CarDetails>().EngineType="I6";		
			WeightAdjustment=-50f;
			if (EngineType.IndexOf("I625")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=310;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=147000;	
			}
			else if (EngineType.IndexOf("I630")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=330;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=169000;	
			}
			else if (EngineType.IndexOf("I640")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=370;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=182000;	
			}
		}	
		else if (EngineType.IndexOf("V6")>-1)
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engine=V6Sound;			
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engineIdle=V6Idle;	
			SelectedCar.GetComponent<CarDetails>().EngineType="V6";
			WeightAdjustment=-50f;
			if (EngineType.IndexOf("V630")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=310;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=140000;
			}
			else if (EngineType.IndexOf("V635")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=330;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=160000;
			}
			else if (EngineType.IndexOf("V638")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=370;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=190000;
			}
		}	
		else if (EngineType.IndexOf("V8")>-1)
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engine=V8Sound;			
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engineIdle=V8Idle;	
			SelectedCar.GetComponent<CarDetails>().EngineType="V8";
			WeightAdjustment=0;
			if (EngineType.IndexOf("V840")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=402;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=190000;
			}
			else if (EngineType.IndexOf("V850")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=435;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=220000;
			}
			else if (EngineType.IndexOf("V857")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=460;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=250000;
			}
		}	
		else if (EngineType.IndexOf("V10")>-1)
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engine=V10Sound;			
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engineIdle=V10Idle;	
			SelectedCar.GetComponent<CarDetails>().EngineType="V10";
			WeightAdjustment=100f;
			if (EngineType.IndexOf("V1050")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=450;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=300000;
			}
			else if (EngineType.IndexOf("V1068")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=470;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=330000;
			}
			else if (EngineType.IndexOf("V1080")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=490;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=380000;
			}
		}	
		else if (EngineType.IndexOf("V12")>-1)
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engine=V12Sound;			
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engineIdle=V12Idle;	
			SelectedCar.GetComponent<CarDetails>().EngineType="V12";	
			WeightAdjustment=100f;
			if (EngineType.IndexOf("V1250")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=450;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=300000;
			}
			else if (EngineType.IndexOf("V1261")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=470;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=330000;
			}
			else if (EngineType.IndexOf("V1277")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=490;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=380000;
			}
		}
		else if (EngineType.IndexOf("Rot")>-1)
		{
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engine=RotarySound;			
			SelectedCar.GetComponent<RCCCarControllerV2>().sounds.engineIdle=RotaryIdle;	
			SelectedCar.GetComponent<CarDetails>().EngineType="Rotary";	
			WeightAdjustment=-100f;
			if (EngineType.IndexOf("Rot1")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=260;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=110000;
			}
			else if (EngineType.IndexOf("Rot2")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=290;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=130000;
			}
			else if (EngineType.IndexOf("Rot3")>-1)
			{
				SelectedCar.GetComponent<CarDetails>().BaseEngineTorque=310;
				SelectedCar.GetComponent<CarDetails>().BaseEnginePower=150000;
			}
		}			
	}
	
	/// <summary>
	/// Builds the stage window for one category. Stage images are greyed, and the price is first
	/// set to stage 1 as if nothing were fitted. Then the saved record for this car gives the
	/// fitted stage (Option1) and the highest bought stage (Option2). Those decide which images
	/// light up, which part is described, and what the upgrade and downgrade buttons offer.
	/// </summary>
	public void OpenTuneWindow(string Type)
	{
		CurrentUpgrade=Type;
		TuningUpgradesMenu.SetActive(true);		
		GameObject CurrentUpgradeNo = GameObject.Find ("Canvas/EngineModsPanel/Upgrades/UpgradesHeaderBar/UpgradePlaceHolder");
		GameObject btnupgrade = GameObject.Find ("Canvas/EngineModsPanel/Upgrades/Upgrade");
		GameObject btndowngrade = GameObject.Find ("Canvas/EngineModsPanel/Upgrades/Downgrade");
		
		// Default texts for a car with no record; they are replaced below if a saved stage matches
		// a part.
		EngineTuningCategoryDescription.text="Stock "+Type+" Fitted";
		EngineTuningPartDescription.text=string.Empty;
		EngineTuningPartImage.sprite=null;
		EngineTuningPartImage.color=new Color(0,0,0);
		
		Text btnupgradetext;
		Text btndowngradetext;
		Button btnupgradebutton;
		Button btndowngradebutton;
		int upgradevalue=0;
		int maxavail=0;
		btnupgradetext=btnupgrade.GetComponentInChildren<Text>();
		btnupgradebutton =btnupgrade.GetComponent<Button>();
		btndowngradetext=btndowngrade.GetComponentInChildren<Text>();
		btndowngradebutton =btndowngrade.GetComponent<Button>();
		CurrentUpgradeNo.GetComponent<Text>().text=Type+" Upgrade";
		
		// Every child image whose name contains "Stage" is greyed; the ones up to the fitted stage
		// are turned white again below.
		Image[] Images = TuningUpgradesMenu.GetComponentsInChildren<Image>();
		foreach(Image I in Images)
		{
			if(I.transform.name.IndexOf("Stage")>-1){
				I.color=new Color(0.3f,0.3f,0.3f);
			}
		}

		// Price of stage 1 for a car with no record yet. upgradevalue is still 0 here.
		for (int i=0;i<EngineTuningParts.Length;i++)
		{
			if (EngineTuningParts[i].TuningCategory=="PerformanceUpgrade"+Type)
			{
				for (int j=0;j<EngineTuningParts[i].Parts.Length;j++)
				{
					if	(EngineTuningParts[i].Parts[j].UpgradeStage==(upgradevalue+1))
					{
						UpgradePrice=EngineTuningParts[i].Parts[j].Price;
					}
				}
			}
		}
		
		// BOV buttons are hidden for every category except Turbo. For Turbo the saved choice is
		// shown at full opacity.
		ButtonBov1.gameObject.SetActive(false);
		ButtonBov2.gameObject.SetActive(false);
		ButtonBov3.gameObject.SetActive(false);
		if (Type=="Turbo")
		{
			ButtonBov1.gameObject.SetActive(true);			
			ButtonBov2.gameObject.SetActive(true);			
			ButtonBov3.gameObject.SetActive(true);			
			if (PlayerPrefs.HasKey("BovType"))
			{
				if (PlayerPrefs.GetInt("BovType")==1)
				{
					ButtonBov1.image.color=new Color(1,1,1,1);		
				}
				else if (PlayerPrefs.GetInt("BovType")==2)
				{
					ButtonBov2.image.color=new Color(1,1,1,1);		
				}					
				else if (PlayerPrefs.GetInt("BovType")==3)
				{
					ButtonBov3.image.color=new Color(1,1,1,1);		
				}					
			}
		}
		// Load first so a change just saved by PurchaseUpgrade or PurchaseDowngrade is read back
		// before the window is drawn.
		string CarType=this.CarType();
		if(MyGameData.control)
		{
			MyGameData.control.Load();	
			foreach(OptionList o in MyGameData.control.Options)
			{
				if (o.Category=="PerformanceUpgrade"+Type && o.GameObjectName==CarType)
				{	
					upgradevalue=int.Parse(o.Option1);
					maxavail=(int)o.Option2;
					
					foreach(Image I in Images)
					{
						if(I.transform.name.IndexOf("Stage")>-1){
							// Images are matched by the digit in their name. With stage 3 fitted,
							// the names containing 1, 2 or 3 turn white.
							if	(upgradevalue>=1 && I.transform.name.IndexOf("1")>-1)
							{
								I.color=new Color(1f,1f,1f);
							}
							if	(upgradevalue>=2 && I.transform.name.IndexOf("2")>-1)
							{
								I.color=new Color(1f,1f,1f);
							}
							if	(upgradevalue>=3 && I.transform.name.IndexOf("3")>-1)
							{
								I.color=new Color(1f,1f,1f);
							}
							if	(upgradevalue>=4 && I.transform.name.IndexOf("4")>-1)
							{
								I.color=new Color(1f,1f,1f);
							}
							if	(upgradevalue>=5 && I.transform.name.IndexOf("5")>-1)
							{
								I.color=new Color(1f,1f,1f);
							}
						}
					}

					for (int i=0;i<EngineTuningParts.Length;i++)
					{
						if (EngineTuningParts[i].TuningCategory=="PerformanceUpgrade"+Type)
						{
							for (int j=0;j<EngineTuningParts[i].Parts.Length;j++)
							{
								// Both checks write UpgradePrice, so the last matching part in
								// array order wins. With parts listed in stage order, the next
								// stage's price ends up shown.
								if	(EngineTuningParts[i].Parts[j].UpgradeStage==upgradevalue)
								{
									EngineTuningCategoryDescription.text="Parts Fitted:\n\n"+EngineTuningParts[i].Parts[j].Description.Replace("\\n","\n");
									EngineTuningPartDescription.text=EngineTuningParts[i].TuningCategoryDescription.Replace("\\n","\n");
									EngineTuningPartImage.sprite=EngineTuningParts[i].Parts[j].ButtonImage;
									EngineTuningPartImage.color=new Color(1f,1f,1f);
									UpgradePrice=EngineTuningParts[i].Parts[j].Price;
								}
								if	(EngineTuningParts[i].Parts[j].UpgradeStage==(upgradevalue+1))
								{
									UpgradePrice=EngineTuningParts[i].Parts[j].Price;
								}
							}
						}
					}
				}
			}
		}
		
		// Example: fitted 2 and bought 3 gives a free "+" to refit stage 3. Fitted 2 and bought 2
		// shows "$" and the stage 3 price. Stage 5 disables the button. PurchaseUpgrade tells paid
		// from free by this label text.
		if (upgradevalue<maxavail)
		{
			btnupgradetext.text="+";
			btnupgradebutton.interactable=true;
		}
		else if (upgradevalue==5)
		{
			btnupgradebutton.interactable=false;			
			btnupgradetext.text="+";
		}
		else
		{
			btnupgradetext.text="$"+UpgradePrice.ToString();
			btnupgradebutton.interactable=true;
		}
		// At stage 0 the downgrade button is only disabled and its text left as it was.
		// PurchaseDowngrade relies on this to keep stages from going below zero.
		if (upgradevalue==0)
		{
			btndowngradebutton.interactable=false;
		}
		else if (upgradevalue>0)
		{
			btndowngradetext.text="-";
			btndowngradebutton.interactable=true;
		}
	}
	
	/// <summary>
	/// Dims all three BOV buttons to half opacity and highlights the chosen one, storing 1, 2 or 3.
	/// An unknown name leaves all three dimmed and the saved choice unchanged.
	/// </summary>
	public void SetBOVType(string Type)
	{
		ButtonBov1.image.color=new Color(1,1,1,0.5f);
		ButtonBov2.image.color=new Color(1,1,1,0.5f);
		ButtonBov3.image.color=new Color(1,1,1,0.5f);
		
		if (Type=="Bov1")
		{
			PlayerPrefs.SetInt ("BovType",1);
			ButtonBov1.image.color=new Color(1,1,1,1);
		}
		else if (Type=="Bov2")
		{
			PlayerPrefs.SetInt ("BovType",2);
			ButtonBov2.image.color=new Color(1,1,1,1);
		}
		else if (Type=="Bov3")
		{
			PlayerPrefs.SetInt ("BovType",3);
			ButtonBov3.image.color=new Color(1,1,1,1);
		}
	}
	
	/// <summary>
	/// Lowers the fitted stage (Option1) by one and keeps the bought stage (Option2). The part can
	/// then be refitted for free through the "+" path. Only an existing record is changed; then the
	/// window is rebuilt.
	/// </summary>
	public void PurchaseDowngrade()
	{
		string Type=CurrentUpgrade;
		string CarType=this.CarType();
		int upgradevalue=0;
		int maxavail=0;

		if(MyGameData.control)
		{
			MyGameData.control.Load();	
			foreach(OptionList o in MyGameData.control.Options)
			{
				if (o.Category=="PerformanceUpgrade"+Type && o.GameObjectName==CarType)
				{	
					upgradevalue=int.Parse(o.Option1);
					maxavail=(int)o.Option2;
					o.Option1=(upgradevalue-1).ToString();
					o.Option2=maxavail;
				}	
			}
			MyGameData.control.Save();
		}	

		OpenTuneWindow (Type);		
	}

	/// <summary>
	/// Takes the category and price from the last OpenTuneWindow call. Turbo and Supercharger are
	/// refused when pmade is 0. Otherwise the button label picks the path: "$" pays and raises both
	/// the fitted and the bought stage, "+" only raises the fitted stage. The window is redrawn
	/// afterwards in every case.
	/// </summary>
	public void PurchaseUpgrade()
	{
		string Type=CurrentUpgrade;
		string CarType=this.CarType();
		
		GameObject btnupgrade = GameObject.Find ("Canvas/EngineModsPanel/Upgrades/Upgrade");
		GameObject btndowngrade = GameObject.Find ("Canvas/EngineModsPanel/Upgrades/Downgrade");
		
		Text btnupgradetext;
		Text btndowngradetext;
		int upgradevalue=0;
		int maxavail=0;
		btnupgradetext=btnupgrade.GetComponentInChildren<Text>();
		btndowngradetext=btndowngrade.GetComponentInChildren<Text>();
		
		int RequiredCoins=UpgradePrice;
		int Match=0;
		
		if (Type=="Turbo" || Type=="Supercharger")
		{
			if (MyGameData.control.pmade==0)
			{
				AndroidMessage.Create ("Purchase Required", "Upgrade only available after any Purchase.", "OK");
				OpenTuneWindow (Type);
				return;
			}
		}
		
		// Paid path. With too few coins nothing in the record changes, but the data is still saved
		// and the window redrawn.
		if (btnupgradetext.text.IndexOf("$")>-1)
		{
			if(MyGameData.control)
			{
				MyGameData.control.Load();
				if (MyGameData.control.coins>=RequiredCoins)
				{	
					foreach(OptionList o in MyGameData.control.Options)
					{
						if (o.Category=="PerformanceUpgrade"+Type && o.GameObjectName==CarType)
						{	
							upgradevalue=int.Parse(o.Option1);
							maxavail=(int)o.Option2;
							o.Option1=(upgradevalue+1).ToString();
							o.Option2=maxavail+1;
							Match=1;
						}	
					}
					// With no record yet, upgradevalue and maxavail are still 0, so the new record
					// starts at fitted 1 and bought 1.
					if (Match==0)
					{
							OptionList ONew = new OptionList();

							ONew.Category="PerformanceUpgrade"+Type;
							ONew.GameObjectName=CarType;
							ONew.Option1=(upgradevalue+1).ToString();							
							ONew.Option2=maxavail+1;					
							
							List<OptionList> tempOptions = MyGameData.control.Options.ToList();
							tempOptions.Add(ONew);
							OptionList[] Tot = tempOptions.ToArray();
							MyGameData.control.Options = Tot;
					}
					MyGameData.control.coins=MyGameData.control.coins-RequiredCoins;
				}	
				MyGameData.control.Save();
				RefreshCoinText();
			}
		}
		else if (btnupgradetext.text=="+")
		{
			if(MyGameData.control)
			{
				MyGameData.control.Load();
				foreach(OptionList o in MyGameData.control.Options)
				{
					if (o.Category=="PerformanceUpgrade"+Type && o.GameObjectName==CarType)
					{	
						upgradevalue=int.Parse(o.Option1);
						maxavail=(int)o.Option2;
						o.Option1=(upgradevalue+1).ToString();
						Match=1;
					}	
				}
				// A new record here gets no Option2, so its bought stage stays at the OptionList
				// default.
				if (Match==0)
				{
						OptionList ONew = new OptionList();

						ONew.Category="PerformanceUpgrade"+Type;
						ONew.GameObjectName=CarType;
						ONew.Option1=(upgradevalue+1).ToString();							
						
						List<OptionList> tempOptions = MyGameData.control.Options.ToList();
						tempOptions.Add(ONew);
						OptionList[] Tot = tempOptions.ToArray();
						MyGameData.control.Options = Tot;
				}
				
				MyGameData.control.Save();
				RefreshCoinText();
			}
		}
		
		OpenTuneWindow (Type);		
	}
	
	/// <summary>
	/// Key for upgrade records. Cars with a SelectedCar/EnginePlaceHolder child use the engine
	/// type, so upgrades follow the engine. Other cars use CarDetails.GameObjectName.
	/// </summary>
	private string CarType()
	{
        int BodyType=1; // 0 engine , 1 body	
		GameObject EnginePlaceHolder = GameObject.Find ("SelectedCar/EnginePlaceHolder");
		if (EnginePlaceHolder)
		{
			BodyType=0;
		}
		
		string CarType=string.Empty;
		
		if (BodyType==1)
		{
			CarType=SelectedCar.GetComponent<CarDetails>().GameObjectName;
		}
		else
		{
			CarType=SelectedCar.GetComponent<CarDetails>().EngineType;
		}
		return CarType;
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Resets the model to the stock engine with all boost parts hidden, then shows parts from the
	/// saved levels. A level above 4 shows stage 3, above 2 shows stage 2, and above 0 shows stage
	/// 1; any level above 0 hides the stock engine. Example: supercharger level 3 shows
	/// Stage2Supercharger. Turbo and supercharger records are handled separately, so each can show
	/// its own part.
	/// </summary>
	public void EnableVisibleEngineStuff ()
	{
		string CarType=this.CarType();
		float upgradelevel=0;
		
		GameObject Stockengine = SelectedCar.GetComponent<CarDetails>().StandardEngine;
		GameObject turbo1 = SelectedCar.GetComponent<CarDetails>().Stage1Turbo;
		GameObject blower1 = SelectedCar.GetComponent<CarDetails>().Stage1Supercharger;
		GameObject turbo2 = SelectedCar.GetComponent<CarDetails>().Stage2Turbo;
		GameObject blower2 = SelectedCar.GetComponent<CarDetails>().Stage2Supercharger;
		GameObject turbo3 = SelectedCar.GetComponent<CarDetails>().Stage3Turbo;
		GameObject blower3 = SelectedCar.GetComponent<CarDetails>().Stage3Supercharger;

		if (Stockengine)
		{
			Stockengine.SetActive(true);
		}
		if (turbo1)
		{
			turbo1.SetActive(false);
		}		
		if (turbo2)
		{
			turbo2.SetActive(false);
		}
		if (turbo3)
		{
			turbo3.SetActive(false);
		}	
		if (blower1)
		{
			blower1.SetActive(false);
		}
		if (blower2)
		{
			blower2.SetActive(false);
		}		
		if (blower3)
		{
			blower3.SetActive(false);
		}
		
		if(MyGameData.control)
		{
			MyGameData.control.Load();	
			foreach(OptionList o in MyGameData.control.Options)
			{
				// Matches every PerformanceUpgrade record for this car; only Supercharger and
				// Turbo categories change the visible parts.
				if (o.Category.IndexOf("PerformanceUpgrade")>-1 && o.GameObjectName==CarType)
				{	
					upgradelevel=float.Parse(o.Option1);
					if (o.Category.IndexOf("Supercharger")>-1)
					{
						if (upgradelevel>4)
						{
							if (blower3)
							{
								blower3.SetActive(true);
							}
						}
						else if (upgradelevel>2)
						{
							if (blower2)
							{
								blower2.SetActive(true);
							}
						}
						else if (upgradelevel>0)
						{
							if (blower1)
							{
								blower1.SetActive(true);
							}
						}						
						if (upgradelevel>0)
						{
							if (Stockengine)
							{
								Stockengine.SetActive(false);
							}
						}						
					}
					if (o.Category.IndexOf("Turbo")>-1)
					{
						if (upgradelevel>4)
						{
							if (turbo3)
							{
								turbo3.SetActive(true);
							}
						}
						else if (upgradelevel>2)
						{
							if (turbo2)
							{
								turbo2.SetActive(true);
							}
						}
						else if (upgradelevel>0)
						{
							if (turbo1)
							{
								turbo1.SetActive(true);
							}
						}
						if (upgradelevel>0)
						{
							if (Stockengine)
							{
								Stockengine.SetActive(false);
							}
						}
					}
				}
			}
		}	
	}

	/// <summary>
	/// Final setup before a track loads. Boost sounds are cleared first so CalculateUpgrades can
	/// set them again only for fitted parts. Drivetrain torque and power get the same (1 +
	/// Multiplier) scaling shown in the stats. Mass becomes base weight plus half of
	/// WeightAdjustment, so a V10 adds 50 and an I4 takes away 50.
	/// </summary>
	public void Prepare()
	{
		LoadingButton.gameObject.SetActive(true);
		SelectedCar.GetComponent<RCCCarControllerV2>().sounds.TurboWhistle=null;
		SelectedCar.GetComponent<RCCCarControllerV2>().sounds.TurboBOV=null;
		SelectedCar.GetComponent<RCCCarControllerV2>().sounds.Supercharger=null;
		// Uses the stored steering sensitivity, or 1 if none has been saved.
		SelectedCar.GetComponent<CarController>().SteeringSensetivity=PlayerPrefs.HasKey("SteeringSensetivity") ? PlayerPrefs.GetFloat("SteeringSensetivity") : 1;
		CalculateUpgrades();
		SelectedCar.GetComponent<RCCCarControllerV2>().drivetrain.maxTorque=SelectedCar.GetComponent<CarDetails>().BaseEngineTorque+(SelectedCar.GetComponent<CarDetails>().BaseEngineTorque*Multiplier);
		SelectedCar.GetComponent<RCCCarControllerV2>().drivetrain.maxPower=SelectedCar.GetComponent<CarDetails>().BaseEnginePower+(SelectedCar.GetComponent<CarDetails>().BaseEnginePower*Multiplier);
		SelectedCar.GetComponent<Rigidbody>().mass=SelectedCar.GetComponent<CarDetails>().BaseWeight+(WeightAdjustment/2.0f);		
		
		// Sounds are set up after the sound clips and stats above are assigned, so the loaded
		// scene uses the final values.
		SelectedCar.GetComponent<RCCCarControllerV2>().sounds.InitSounds();
		SelectedCar.GetComponent<RCCCarControllerV2>().LoadUIPositions();
		SelectedCar.GetComponent<RCCCarControllerV2>().UpdateUIPositions();

		SoundManager.StopAll ();
	}
	
	/// <summary>
	/// Zeroes the multiplier and, for each saved PerformanceUpgrade record of this car, finds the
	/// catalogue part with the same stage. Transmission parts set shift time to 0.3 -
	/// IncreasePercent × 0.02, so 5 gives 0.2 s. Other parts add IncreasePercent/100: a 20 turbo
	/// plus a 10 intake gives 0.3, and a base power of 150000 becomes 195000.
	/// </summary>
	public void CalculateUpgrades()
	{
		string CarType=this.CarType();	
		float upgradelevel=0;		
		Multiplier=0;
		SpeedAddon=0;
		GearsAddon=0;
		if(MyGameData.control)
		{
			MyGameData.control.Load();	
			foreach(OptionList o in MyGameData.control.Options)
			{
				if (o.Category.IndexOf("PerformanceUpgrade")>-1 && o.GameObjectName==CarType)
				{	
					upgradelevel=float.Parse(o.Option1);
					foreach (AvailableTuning ANew in EngineTuningParts)
					{
						if (ANew.TuningCategory==o.Category)
						{
							foreach (TuningPartsDetails TNew in ANew.Parts)
							{
								// A record at stage 0 matches no part unless the catalogue has a
								// stage 0, so it adds nothing.
								if (TNew.UpgradeStage==upgradelevel)
								{
									if	(o.Category.IndexOf("Transmission")>-1)
									{
										SelectedCar.GetComponent<Drivetrain>().InShiftTime=0.3f-(TNew.IncreasePercent*0.02f);											
									}
									else
									{
										Multiplier=Multiplier+(TNew.IncreasePercent/100f);
										if (o.Category.IndexOf("Turbo")>-1)
										{
											SelectedCar.GetComponent<RCCCarControllerV2>().sounds.TurboWhistle=TurboSound;
											// Saved BOV choice 1 plays BOVSound3, 2 plays
											// BOVSound2 and 3 plays BOVSound1.
											if (PlayerPrefs.HasKey("BovType"))
											{
												if (PlayerPrefs.GetInt("BovType")==1)
												{
													SelectedCar.GetComponent<RCCCarControllerV2>().sounds.TurboBOV=BOVSound3;
												}
												else if (PlayerPrefs.GetInt("BovType")==2)
												{
													SelectedCar.GetComponent<RCCCarControllerV2>().sounds.TurboBOV=BOVSound2;
												}					
												else if (PlayerPrefs.GetInt("BovType")==3)
												{
													SelectedCar.GetComponent<RCCCarControllerV2>().sounds.TurboBOV=BOVSound1;
												}					
											}
										}	
										else if (o.Category.IndexOf("Supercharger")>-1)
										{
											SelectedCar.GetComponent<RCCCarControllerV2>().sounds.Supercharger=BlowerSound;
										}										
									}
								}							
							}
						}
					}					
				}	
			}
		}
		
		// Computed after the loop so every record's share is in Multiplier; CalculateCarClass and
		// the stats text read these two fields.
		CalculatedEnginePower=SelectedCar.GetComponent<CarDetails>().BaseEnginePower+(SelectedCar.GetComponent<CarDetails>().BaseEnginePower*Multiplier);
		CalculatedEngineTorque=SelectedCar.GetComponent<CarDetails>().BaseEngineTorque+(SelectedCar.GetComponent<CarDetails>().BaseEngineTorque*Multiplier);	
	}

	/// <summary>
	/// Keeps the car's current z and sets x and y to the highway spawn before loading the scene.
	/// </summary>
	public void StartHighwayRun()
	{
		Prepare();
		PrepareHighwaySettings();
		SelectedCar.transform.position=new Vector3(-25,7.5f,SelectedCar.transform.position.z);
		SceneManager.LoadScene("HighwayBattle1", LoadSceneMode.Single);
	}
	
	public void StartHighwayRun2()
	{
		Prepare();
		PrepareHighwaySettings();
		SelectedCar.transform.position=new Vector3(-38,14.5f,-46);
		SceneManager.LoadScene("HighwayBattle2", LoadSceneMode.Single);
	}

	/// <summary>
	/// Highway settings: grip 3 on all four wheels, steering limited to 10 degrees at high speed
	/// and 30 at most, and small tyre smoke from the rear wheels.
	/// </summary>
	private void PrepareHighwaySettings()
	{
		SelectedCar.GetComponent<RCCCarControllerV2>().Mode="Highway";
		SelectedCar.GetComponent<CarController>().wheels[0].grip=3f;
		SelectedCar.GetComponent<CarController>().wheels[1].grip=3f;
		SelectedCar.GetComponent<CarController>().wheels[2].grip=3f;
		SelectedCar.GetComponent<CarController>().wheels[3].grip=3f;
		SelectedCar.GetComponent<TractionHelper>().UpdateGrip();
		SelectedCar.GetComponent<Drivetrain>().finalDriveMultiplier=1f;
		SelectedCar.GetComponent<CarController>().wheels[0].highspeedsteerAngle=10;
		SelectedCar.GetComponent<CarController>().wheels[1].highspeedsteerAngle=10;
		SelectedCar.GetComponent<CarController>().wheels[0].maxSteeringAngle=30;
		SelectedCar.GetComponent<CarController>().wheels[1].maxSteeringAngle=30;
		EllipsoidParticleEmitter emitter=SelectedCar.GetComponent<RCCCarControllerV2>().wheels[2].GetComponentInChildren<EllipsoidParticleEmitter>();
		EllipsoidParticleEmitter emitter2=SelectedCar.GetComponent<RCCCarControllerV2>().wheels[3].GetComponentInChildren<EllipsoidParticleEmitter>();
		emitter.minSize=0.1f;
		emitter.maxSize=0.5f;
		emitter.minEnergy=0.5f;
		emitter.maxEnergy=2f;
		emitter2.minSize=0.1f;
		emitter2.maxSize=0.5f;
		emitter2.minEnergy=0.5f;
		emitter2.maxEnergy=2f;	
	}
	
	/// <summary>
	/// Like the highway settings, but the handbrake torque is 10000 on the front wheels and 1 on
	/// the rear. Rear smoke scales with the saved SmokeMultiplier, default 5: at 5, maxSize is 1.5
	/// and maxEnergy is 5.
	/// </summary>
	private void PrepareDragSettings()
	{
		SelectedCar.GetComponent<RCCCarControllerV2>().Mode="Highway";
		SelectedCar.GetComponent<CarController>().wheels[0].grip=3f;
		SelectedCar.GetComponent<CarController>().wheels[1].grip=3f;
		SelectedCar.GetComponent<CarController>().wheels[2].grip=3f;
		SelectedCar.GetComponent<CarController>().wheels[3].grip=3f;
		SelectedCar.GetComponent<CarController>().wheels[0].handbrakeFrictionTorque=10000f;
		SelectedCar.GetComponent<CarController>().wheels[1].handbrakeFrictionTorque=10000f;
		SelectedCar.GetComponent<CarController>().wheels[2].handbrakeFrictionTorque=1f;
		SelectedCar.GetComponent<CarController>().wheels[3].handbrakeFrictionTorque=1f;
		SelectedCar.GetComponent<TractionHelper>().UpdateGrip();
		SelectedCar.GetComponent<Drivetrain>().finalDriveMultiplier=1f;
		SelectedCar.GetComponent<CarController>().wheels[0].highspeedsteerAngle=10;
		SelectedCar.GetComponent<CarController>().wheels[1].highspeedsteerAngle=10;
		SelectedCar.GetComponent<CarController>().wheels[0].maxSteeringAngle=30;
		SelectedCar.GetComponent<CarController>().wheels[1].maxSteeringAngle=30;
		EllipsoidParticleEmitter emitter=SelectedCar.GetComponent<RCCCarControllerV2>().wheels[2].GetComponentInChildren<EllipsoidParticleEmitter>();
		EllipsoidParticleEmitter emitter2=SelectedCar.GetComponent<RCCCarControllerV2>().wheels[3].GetComponentInChildren<EllipsoidParticleEmitter>();
		float SmokeMultiplier=5f;
		if (PlayerPrefs.HasKey("SmokeMultiplier"))
		{
			SmokeMultiplier=PlayerPrefs.GetFloat("SmokeMultiplier");
		}
		emitter.minSize=0.2f;
		emitter.maxSize=0.3f*SmokeMultiplier;
		emitter.minEnergy=0.2f;
		emitter.maxEnergy=1f*SmokeMultiplier;
		emitter2.minSize=0.2f;
		emitter2.maxSize=0.3f*SmokeMultiplier;
		emitter2.minEnergy=0.2f;
		emitter2.maxEnergy=1f*SmokeMultiplier;	
	}
	
	/// <summary>
	/// Drift settings: 45 degree steering at all speeds, slightly more grip at the rear (1.2) than
	/// the front (1.1), and standard rear smoke.
	/// </summary>
	public void PrepareDriftSettings()
	{
		SelectedCar.GetComponent<RCCCarControllerV2>().Mode="Drift";
		SelectedCar.GetComponent<CarController>().wheels[0].highspeedsteerAngle=45;
		SelectedCar.GetComponent<CarController>().wheels[1].highspeedsteerAngle=45;
		SelectedCar.GetComponent<CarController>().wheels[0].maxSteeringAngle=45;
		SelectedCar.GetComponent<CarController>().wheels[1].maxSteeringAngle=45;
		SelectedCar.GetComponent<TractionHelper>().UpdateGrip();
		SelectedCar.GetComponent<Drivetrain>().finalDriveMultiplier=1f;
		SelectedCar.GetComponent<CarController>().wheels[0].grip=1.1f;
		SelectedCar.GetComponent<CarController>().wheels[1].grip=1.1f;
		SelectedCar.GetComponent<CarController>().wheels[2].grip=1.2f;
		SelectedCar.GetComponent<CarController>().wheels[3].grip=1.2f;
		EllipsoidParticleEmitter emitter=SelectedCar.GetComponent<RCCCarControllerV2>().wheels[2].GetComponentInChildren<EllipsoidParticleEmitter>();
		EllipsoidParticleEmitter emitter2=SelectedCar.GetComponent<RCCCarControllerV2>().wheels[3].GetComponentInChildren<EllipsoidParticleEmitter>();
		emitter.minSize=0.1f;
		emitter.maxSize=0.5f;
		emitter.minEnergy=0.5f;
		emitter.maxEnergy=2f;
		emitter2.minSize=0.1f;
		emitter2.maxSize=0.5f;
		emitter2.minEnergy=0.5f;
		emitter2.maxEnergy=2f;	
	}

	/// <summary>
	/// Each Start method follows the same order: shared Prepare, mode settings, spawn position,
	/// then a single-mode scene load.
	/// </summary>
	public void StartDrift1()
	{
		Prepare();
		PrepareDriftSettings();
		SelectedCar.transform.position=new Vector3(-10,0.35f,-44);
		SceneManager.LoadScene("Drift1", LoadSceneMode.Single);
	}

	public void StartRace1()
	{
		Prepare();
		PrepareHighwaySettings();
		SelectedCar.transform.position=new Vector3(322,1f,174);
		SceneManager.LoadScene("Race1", LoadSceneMode.Single);
	}

	public void StartDrag1()
	{
		Prepare();
		PrepareDragSettings();		
		SelectedCar.transform.position=new Vector3(310,1f,-5);
		SceneManager.LoadScene("Drag1", LoadSceneMode.Single);
	}

	public void StartDrift2()
	{
		Prepare();
		PrepareDriftSettings();
		SelectedCar.transform.position=new Vector3(-18.3f,2.2f,-46f);
		SceneManager.LoadScene("Drift2", LoadSceneMode.Single);
	}

	public void StartDrift3()
	{
		Prepare();
		PrepareDriftSettings();
		SelectedCar.transform.position=new Vector3(137,2,32);
		SceneManager.LoadScene("Drift3", LoadSceneMode.Single);
	}
	
	public void StartDrift4()
	{
		Prepare();
		PrepareDriftSettings();
		SelectedCar.transform.position=new Vector3(126,10,32);
		SceneManager.LoadScene("Drift4", LoadSceneMode.Single);
	}
	
        public void StartDrift5()
        {
          Prepare();
          PrepareDriftSettings();
          SelectedCar.transform.position=new Vector3(-18.3f,1.2f,-46f);
          SceneManager.LoadScene("Drift5", LoadSceneMode.Single);
        }

        public void StartDrift6()
        {
          Prepare();
          PrepareDriftSettings();
          SelectedCar.transform.position=new Vector3(186.3f,1.5f,110f);
          SceneManager.LoadScene("Drift6", LoadSceneMode.Single);
        }

        public void StartDrift7()
        {
          Prepare();
          PrepareDriftSettings();
          SelectedCar.transform.position=new Vector3(-38,1,-41);
          SceneManager.LoadScene("Drift7", LoadSceneMode.Single);
        }	

        public void StartDrift8()
        {
          Prepare();
          PrepareDriftSettings();
          SelectedCar.transform.position=new Vector3(-8,1,-41);
          SceneManager.LoadScene("Drift8", LoadSceneMode.Single);
        }
	
	/// <summary>
	/// Same steering and grip as drift, with larger rear smoke: at the default multiplier of 5,
	/// maxSize and maxEnergy both become 5.
	/// </summary>
	public void PrepareBurnoutSettings()
	{
		SelectedCar.GetComponent<RCCCarControllerV2>().Mode="Burnout";
		SelectedCar.GetComponent<CarController>().wheels[0].highspeedsteerAngle=45;
		SelectedCar.GetComponent<CarController>().wheels[1].highspeedsteerAngle=45;
		SelectedCar.GetComponent<CarController>().wheels[0].maxSteeringAngle=45;
		SelectedCar.GetComponent<CarController>().wheels[1].maxSteeringAngle=45;
		SelectedCar.GetComponent<TractionHelper>().UpdateGrip();
		SelectedCar.GetComponent<Drivetrain>().finalDriveMultiplier=1f;
		SelectedCar.GetComponent<CarController>().wheels[0].grip=1.1f;
		SelectedCar.GetComponent<CarController>().wheels[1].grip=1.1f;
		SelectedCar.GetComponent<CarController>().wheels[2].grip=1.2f;
		SelectedCar.GetComponent<CarController>().wheels[3].grip=1.2f;
		EllipsoidParticleEmitter emitter=SelectedCar.GetComponent<RCCCarControllerV2>().wheels[2].GetComponentInChildren<EllipsoidParticleEmitter>();
		EllipsoidParticleEmitter emitter2=SelectedCar.GetComponent<RCCCarControllerV2>().wheels[3].GetComponentInChildren<EllipsoidParticleEmitter>();
		float SmokeMultiplier=5f;
		if (PlayerPrefs.HasKey("SmokeMultiplier"))
		{
			SmokeMultiplier=PlayerPrefs.GetFloat("SmokeMultiplier");
		}
		emitter.minSize=0.2f;
		emitter.maxSize=1f*SmokeMultiplier;
		emitter.minEnergy=0.2f;
		emitter.maxEnergy=1f*SmokeMultiplier;
		emitter2.minSize=0.2f;
		emitter2.maxSize=1f*SmokeMultiplier;
		emitter2.minEnergy=0.2f;
		emitter2.maxEnergy=1f*SmokeMultiplier;	
	}

	public void StartBurnout1()
	{
		Prepare();
		PrepareBurnoutSettings();
		// Like StartHighwayRun, keeps the car's current z and sets only x and y.
		SelectedCar.transform.position=new Vector3(0,2,SelectedCar.transform.position.z);
		SceneManager.LoadScene("Burnout1", LoadSceneMode.Single);
	}

	public void StartBurnout2()
	{
		Prepare();
		PrepareBurnoutSettings();
		SelectedCar.transform.position=new Vector3(17.7f,1.4f,10.7f);
		SceneManager.LoadScene("Burnout2", LoadSceneMode.Single);
	}

	/// <summary>
	/// Names the file after the current local time, down to the second, and hands it to the Android
	/// camera plugin to save to the gallery.
	/// </summary>
	public void TakeScreenshotNow()
    {
      	string path="DriftTuner-"+System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
     	SA_Singleton<AndroidCamera>.instance.SaveScreenshotToGallery(path);
    }

 	IEnumerator TakeScreenshot(string screen_path)   
 	{    
 	  	screen_path="LoadTest/image.png";
    	// Waiting for the end of the frame makes ReadPixels capture the fully rendered screen.
    	yield return new WaitForEndOfFrame();

        int width =  Screen.width;
        int height =  Screen.height;
        Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false  );
        // Read screen contents into the texture
        tex.ReadPixels( new Rect ( 0, 0,  width, height ), 0, 0 );
        tex.Apply();

        byte[] bytes = tex.EncodeToPNG();
        // The texture is only needed for encoding, so it is destroyed once the PNG bytes exist.
        Destroy( tex );

        // Write the image to a file in the project folder
        File.WriteAllBytes(screen_path, bytes);

        Debug.Log("Screenshot ("+screen_path+") saved!");
		
 	}
}
