/*
 * Runs a settings menu that keeps its choices in PlayerPrefs and reapplies them when the menu
 * opens. OnEnable reads the stored volume, steering sensitivity, control type, quality and toggles
 * into the UI. The UI callbacks write each change back under the same keys. ShowButtonLayout and
 * ApplyPedalPositions exchange on-screen control positions through "<objectName>X" and
 * "<objectName>Y" keys. ShowLoadFromCloudUI and ActionGameSaveLoaded form a one-shot subscribe,
 * load and unsubscribe cycle that refreshes the header counters. SetControls also reconfigures the
 * car found by name, but only outside selection and prep scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScript : MonoBehaviour {
    /// <summary>
    /// Fallback volume for both AudioListener.volume and the volume slider when no "Volume" key has
    /// been saved.
    /// </summary>
    public const float DefaultVolumeLevel = 0.5f;

    /// <summary>
    /// Root object shown and hidden by ShowPanel and ClosePanel.
    /// </summary>
    public GameObject SettingsPanel;

    /// <summary>
    /// Only one of these three sub-panels is meant to be visible at a time; the Show*Panel methods
    /// clear all of them through HideSubPanels first.
    /// </summary>
    public GameObject NormalSettingsPanel;
    public GameObject GraphicsSettingsPanel;
    public GameObject CreditsSettingsPanel;

    /// <summary>
    /// Buttons that choose the control type; the chosen one gets the highlight color and the other
    /// two the default color.
    /// </summary>
    public Button btnSteeringButton;
    public Button btnSteeringWheel;
    public Button btnSteeringMotion;

    public Dropdown GraphicsQuality;

    /// <summary>
    /// Toggle states are stored as ints, 1 for on and 0 for off.
    /// </summary>
    public Toggle AutomaticGears;
    public Toggle UseGooglePlayServices;

    public GameObject ConfigureButtonsPanel;

    /// <summary>
    /// Each layout's RCCUIController children have their positions saved and restored by object
    /// name.
    /// </summary>
    public GameObject MotionButtonsLayout;
    public GameObject ButtonButtonsLayout;
    public GameObject WheelButtonsLayout;

    void Start() {
        // Unity calls OnEnable before Start on an object that starts active, so the UI is filled
        // once and then hidden; each later activation runs OnEnable again.
        gameObject.SetActive(false);

        // Load a previously saved volume setting
        AudioListener.volume = PlayerPrefs.GetFloat("Volume", DefaultVolumeLevel);
    }
    
    void OnEnable(){
        // Load a previously saved volume setting
        AudioListener.volume = PlayerPrefs.GetFloat("Volume", DefaultVolumeLevel);

        // GameObject.Find returns only active objects, so a slider in an inactive hierarchy is
        // skipped.
        GameObject soundSlider = GameObject.Find("VolumeSlider");
        GameObject steeringSlider = GameObject.Find("SteeringSensitivitySlider");

        if (soundSlider != null) {
            Slider sliderScript = soundSlider.GetComponent<Slider>();
            // normalizedValue maps 0–1 onto the slider's own range, e.g. a stored 0.5 on a 0–100
            // slider shows 50; the steering slider below takes the raw value with a default of 1.
            if (sliderScript != null)
                sliderScript.normalizedValue = PlayerPrefs.HasKey("Volume") ? PlayerPrefs.GetFloat("Volume") : DefaultVolumeLevel;
        }

        if (steeringSlider != null) {
            Slider sliderScript = steeringSlider.GetComponent<Slider>();
            if (sliderScript != null)
                sliderScript.value = PlayerPrefs.HasKey("SteeringSensetivity") ? PlayerPrefs.GetFloat("SteeringSensetivity") : 1f;
        }

        // Every button is reset to the default color first, so at most one ends up highlighted; an
        // unknown or missing "ControlType" leaves none highlighted.
        SetDefaultButtonColor();

        if (PlayerPrefs.HasKey("ControlType")) {
            if (PlayerPrefs.GetString("ControlType") == "Wheel")
                btnSteeringWheel.image.color = new Color(0.57f, 0.6f, 0.26f);
            else if (PlayerPrefs.GetString("ControlType") == "Button")
                btnSteeringButton.image.color = new Color(0.57f, 0.6f, 0.26f);
            else if (PlayerPrefs.GetString("ControlType") == "Motion")
                btnSteeringMotion.image.color = new Color(0.57f, 0.6f, 0.26f);
        }
        
        if (NormalSettingsPanel)
            NormalSettingsPanel.SetActive(true);

        if (GraphicsSettingsPanel)
            GraphicsSettingsPanel.SetActive(false);

        if (CreditsSettingsPanel)
            CreditsSettingsPanel.SetActive(false);

        // The saved quality level is written straight into the dropdown as its option index.
        if (PlayerPrefs.HasKey("Quality") && GraphicsQuality) {
            GraphicsQuality.value = PlayerPrefs.GetInt("Quality");
        }

        // Any stored value other than 1 turns the toggle off; with no key at all the toggle keeps
        // its current state.
        if (PlayerPrefs.HasKey("AutomaticGears")) {
            if (PlayerPrefs.GetInt("AutomaticGears") == 1) {
                if (AutomaticGears) {
                    AutomaticGears.isOn = true;
                }
            } else {
                if (AutomaticGears) {
                    AutomaticGears.isOn = false;
                }
            }
        }

        if (PlayerPrefs.HasKey("UseGooglePlayServices")) {
            if (PlayerPrefs.GetInt("UseGooglePlayServices") == 1) {
                if (UseGooglePlayServices) {
                    UseGooglePlayServices.isOn = true;
                }
            } else {
                if (UseGooglePlayServices) {
                    UseGooglePlayServices.isOn = false;
                }
            }
        }

        // Hides every sub-panel and the button-layout editor, then shows the normal options panel,
        // so the menu always reopens on it.
        ShowOptionsPanel();
    }

    public void ClosePanel(){
        SettingsPanel.SetActive(false);
    }

    public void ShowPanel(){
        SettingsPanel.SetActive(true);
    }

	/// <summary>
	/// Applies the quality level at once and stores it under "Quality" for OnEnable to restore into
	/// the dropdown.
	/// </summary>
	public void ChangeGraphicLevel(int ID)
	{
		QualitySettings.SetQualityLevel (ID);
		PlayerPrefs.SetInt("Quality", ID);
	}

    public void ShowLoadFromCloudUI()
    {
        int maxNumToDisplay = 5;
        // The handler removes itself on its first call, so each opening of the saved-games UI
        // handles exactly one result.
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
        SA_Singleton<GooglePlaySavedGamesManager>.instance.ShowSavedGamesUI("See My Saves", maxNumToDisplay, true, true);
    }

    public void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
        if (result.isSuccess) {
            // On success the snapshot bytes are handed to MyGameData.control, which then runs
            // SaveFromCloud and Save before the header counters are redrawn; a failed result
            // changes nothing.
            MyGameData.control.ExtData = result.Snapshot.bytes;
            MyGameData.control.SaveFromCloud();
            MyGameData.control.Save();
            RefreshCoinText();
        }
    }

    public void RefreshCoinText()
    {
        // Looks up the header labels by full hierarchy path and writes the current coin and note
        // counts as plain integer text.
        Text CoinText = GameObject.Find("Canvas/HeaderBar/CoinText").GetComponent<Text>();
        if (CoinText) {
            CoinText.text = (0 + MyGameData.control.coins).ToString();
        }

        Text NotesText = GameObject.Find("Canvas/HeaderBar/NotesText").GetComponent<Text>();
        if (NotesText) {
            NotesText.text = (0 + MyGameData.control.notes).ToString();
        }
    }

    /// <summary>
    /// Hides all three layouts, then shows only the one named by "ControlType" and moves each
    /// RCCUIController child to its saved position.
    /// </summary>
    public void ShowButtonLayout() {
        if (ConfigureButtonsPanel) {
            ConfigureButtonsPanel.SetActive(true);
        }

        WheelButtonsLayout.SetActive(false);
        MotionButtonsLayout.SetActive(false);
        ButtonButtonsLayout.SetActive(false);

        if (PlayerPrefs.GetString("ControlType") == "Wheel") { 
            WheelButtonsLayout.SetActive(true);  
            RCCUIController[] uiElements = WheelButtonsLayout.GetComponentsInChildren<RCCUIController>();
            foreach (RCCUIController uiElement in uiElements) {
                // String plus char builds the key, e.g. object "Brake" uses "BrakeX" and "BrakeY";
                // only the X key is checked, so elements never saved keep their scene position.
                if (PlayerPrefs.HasKey(uiElement.gameObject.name + 'X')) {
                    float LayoutX = PlayerPrefs.GetFloat(uiElement.gameObject.name + 'X');
                    float LayoutY = PlayerPrefs.GetFloat(uiElement.gameObject.name + 'Y');

                    uiElement.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(LayoutX, LayoutY);
                }
            }
        } else if (PlayerPrefs.GetString("ControlType") == "Motion") {
            MotionButtonsLayout.SetActive(true);
            RCCUIController[] uiElements = MotionButtonsLayout.GetComponentsInChildren<RCCUIController>();
            foreach (RCCUIController uiElement in uiElements) {
                if (PlayerPrefs.HasKey(uiElement.gameObject.name + 'X')) {
                    float LayoutX = PlayerPrefs.GetFloat(uiElement.gameObject.name + 'X');
                    float LayoutY = PlayerPrefs.GetFloat(uiElement.gameObject.name + 'Y');

                    uiElement.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(LayoutX, LayoutY);
                }
            }
        } else if (PlayerPrefs.GetString("ControlType") == "Button") {
            ButtonButtonsLayout.SetActive(true);
            RCCUIController[] uiElements = ButtonButtonsLayout.GetComponentsInChildren<RCCUIController>();
            foreach (RCCUIController uiElement in uiElements) {
                if (PlayerPrefs.HasKey(uiElement.gameObject.name + 'X')) {
                    float LayoutX = PlayerPrefs.GetFloat(uiElement.gameObject.name + 'X');
                    float LayoutY = PlayerPrefs.GetFloat(uiElement.gameObject.name + 'Y');

                    uiElement.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(LayoutX, LayoutY);
                }
            }
        } else {
            // A missing or unrecognised control type falls back to the button layout without
            // restoring positions.
            ButtonButtonsLayout.SetActive(true);
        }
    }

    public void HideButtonLayout() {
        if (ConfigureButtonsPanel) {
            ConfigureButtonsPanel.SetActive(false);
        }
        
        if (WheelButtonsLayout) {
            WheelButtonsLayout.SetActive(false);
        }
        
        if (MotionButtonsLayout) {
            MotionButtonsLayout.SetActive(false);
        }

        if (ButtonButtonsLayout) {
            ButtonButtonsLayout.SetActive(false);
        }
    }

    /// <summary>
    /// Clears all sub-panels and the layout editor; each Show*Panel calls this before enabling its
    /// own panel.
    /// </summary>
    public void HideSubPanels() {

        if (NormalSettingsPanel)
            NormalSettingsPanel.SetActive(false);


        if (GraphicsSettingsPanel)
            GraphicsSettingsPanel.SetActive(false);

        if (CreditsSettingsPanel)
            CreditsSettingsPanel.SetActive(false);
        
        HideButtonLayout();
    }

    /// <summary>
    /// Resets saved positions for one layout by deleting its X, Y and Z keys, so ShowButtonLayout
    /// later leaves those elements where the scene places them.
    /// </summary>
    public void DefaultPedalPositions(string Type) {
        // The starting set comes from the dropdown's children; "Wheel", "Motion" and "Buttons"
        // replace it with that layout's children, and any other string keeps it.
        RCCUIController[] uiElements = GraphicsQuality.GetComponentsInChildren<RCCUIController>();
        if (Type == "Wheel") {
            uiElements = WheelButtonsLayout.GetComponentsInChildren<RCCUIController>();
        } else if (Type == "Motion") {
            uiElements = MotionButtonsLayout.GetComponentsInChildren<RCCUIController>();
        } else if (Type == "Buttons") {
            uiElements = ButtonButtonsLayout.GetComponentsInChildren<RCCUIController>();
        }

        if (uiElements.Length > 0) { 
            foreach (RCCUIController uiElement in uiElements) {
                PlayerPrefs.DeleteKey(uiElement.gameObject.name + 'X');
                PlayerPrefs.DeleteKey(uiElement.gameObject.name + 'Y');
                PlayerPrefs.DeleteKey(uiElement.gameObject.name + 'Z');
            }
        }
        HideButtonLayout();
    }
    
    /// <summary>
    /// Stores the current anchoredPosition of each element in the chosen layout under the keys
    /// ShowButtonLayout reads, then closes the editor.
    /// </summary>
    public void ApplyPedalPositions(string Type) {

        // Type selection works the same way as in DefaultPedalPositions.
        RCCUIController[] uiElements = GraphicsQuality.GetComponentsInChildren<RCCUIController>();
        if (Type == "Wheel") {
            uiElements = WheelButtonsLayout.GetComponentsInChildren<RCCUIController>();
        } else if (Type == "Motion") {
            uiElements = MotionButtonsLayout.GetComponentsInChildren<RCCUIController>();
        } else if (Type == "Buttons") {
            uiElements = ButtonButtonsLayout.GetComponentsInChildren<RCCUIController>();
        }

        float LayoutX;
        float LayoutY;

        foreach (RCCUIController uiElement in uiElements) {
            LayoutX = uiElement.gameObject.GetComponent<RectTransform>().anchoredPosition.x;
            LayoutY = uiElement.gameObject.GetComponent<RectTransform>().anchoredPosition.y;
            PlayerPrefs.SetFloat(uiElement.gameObject.name + 'X', LayoutX);
            PlayerPrefs.SetFloat(uiElement.gameObject.name + 'Y', LayoutY);
        }

        HideButtonLayout();
    }

    public void ShowGraphicsPanel() {
        HideSubPanels();
        GraphicsSettingsPanel.SetActive(true);
    }

    public void ShowCreditsPanel() {
        HideSubPanels();
        CreditsSettingsPanel.SetActive(true);
    }

    public void ShowOptionsPanel() {
        HideSubPanels();
        if (NormalSettingsPanel) {
            NormalSettingsPanel.SetActive(true);
        }
    }
    
    public void ToggleAutomaticGears(bool ticked) {
        if (ticked) {
            PlayerPrefs.SetInt("AutomaticGears", 1);
        }else {
            PlayerPrefs.SetInt("AutomaticGears", 0);
        }
    }

    public void TogglePlayServices(bool ticked) {
        if (ticked) {
            PlayerPrefs.SetInt("UseGooglePlayServices", 1);
        } else {
            PlayerPrefs.SetInt("UseGooglePlayServices", 0);
        }
    }

    /// <summary>
    /// Applies the volume at once and saves it; OnEnable and Start read it back later.
    /// </summary>
    public void SetVolume(float vol){
        // Set the current volume to the value provided
        AudioListener.volume = vol;
        // Save this setting
        PlayerPrefs.SetFloat("Volume",vol);
    }

    /// <summary>
    /// Only stored here; nothing in this class applies the sensitivity to a car.
    /// </summary>
    public void SetSteeringSensetivity(float sensitivity){
        // Save this setting
        PlayerPrefs.SetFloat("SteeringSensetivity",sensitivity);
    }

    public void SetSmokeMultiplier(float multiplier){
        // Save this setting
        PlayerPrefs.SetFloat("SmokeMultiplier",multiplier);
    }

    /// <summary>
    /// The second argument false asks Unity not to apply expensive changes, such as anti-aliasing,
    /// at once; "On" selects quality level 5 and "Off" selects level 0.
    /// </summary>
    public void SetAntiAliasing(bool toggle){
        if(toggle){
            PlayerPrefs.SetString("AntiAliasing","On");
            QualitySettings.SetQualityLevel(5,false);
        }else{
            PlayerPrefs.SetString("AntiAliasing","Off");
            QualitySettings.SetQualityLevel(0,false);
        }
    }

    public void SetDefaultButtonColor() {
        btnSteeringButton.image.color = new Color(0.27f, 0.3f, 0.06f);
        btnSteeringWheel.image.color = new Color(0.27f, 0.3f, 0.06f);
        btnSteeringMotion.image.color = new Color(0.27f, 0.3f, 0.06f);
    }


    /// <summary>
    /// Saves the chosen control type and highlights its button; in a gameplay scene it also
    /// switches the car's steering mode and calls UpdateUIPositions.
    /// </summary>
    public void SetControls(string Type){
        // The car is found by the object name "SelectedCar"; it is used only in the "Game" branch.
        GameObject MyCar = GameObject.Find( "SelectedCar");
        string SceneName = string.Empty;

        // A scene whose name contains "Selection" or "PrepCar" counts as a menu, so choosing a
        // type there changes only the saved preference and the button colors.
        if (Application.loadedLevelName.IndexOf("Selection") > -1 || Application.loadedLevelName.IndexOf("PrepCar") > -1) {
            SceneName = "Menu";
        } else {
            SceneName = "Game";
        }
		
        SetDefaultButtonColor();
        // Wheel sets steeringWheelControl, Motion sets useAccelerometerForSteer, and Button clears
        // both; any other Type only resets the button colors.
        if ( Type == "Wheel" ) {
            if (SceneName == "Game") {
                MyCar.GetComponent<RCCCarControllerV2>().steeringWheelControl = true;
                MyCar.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
                MyCar.GetComponent<RCCCarControllerV2>().UpdateUIPositions();
            }
            PlayerPrefs.SetString("ControlType","Wheel");
            btnSteeringWheel.image.color = new Color(0.57f, 0.6f, 0.26f);
        } else if ( Type == "Button" ) {
            if (SceneName == "Game") {
                MyCar.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
                MyCar.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
                MyCar.GetComponent<RCCCarControllerV2>().UpdateUIPositions();
            }
            PlayerPrefs.SetString("ControlType","Button");
            btnSteeringButton.image.color = new Color(0.57f, 0.6f, 0.26f);
        } else if ( Type == "Motion" ) {
            if (SceneName == "Game") {
                MyCar.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
                MyCar.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;
                MyCar.GetComponent<RCCCarControllerV2>().UpdateUIPositions();
            }
            PlayerPrefs.SetString("ControlType","Motion");
            btnSteeringMotion.image.color = new Color(0.57f, 0.6f, 0.26f);
        }
    }
}
